/*
 * Runs a WPF ribbon view model that owns the ribbon's tab collection and its quick access toolbar
 * (QAT). It also exposes the commands that add items to the QAT, remove them, move it, resize it
 * and customize it, along with the ribbon-tab customization dialog. Most collaborators are created
 * lazily on first read of their property, so a derived class must set the settings-path properties
 * before QuickAccessToolBarManager is first read, because the manager captures them once in its
 * constructor. Tab customization runs from LoadCustomizeInfo through
 * InitializeRibbonTabCustomizeDialog to the dialog, and on OK through FinalizeRibbonTabCustomize,
 * which applies, updates key tips and saves, rolling back through RecoverRibbontab on failure.
 * Applying settings to tabs, updating key tips and restoring one tab are empty virtual hooks left
 * to derived classes. UserTabCustomizeRibbonInfo holds the current user customization and
 * m_defaultRibbonInfo caches the defaults used by resets.
 */
namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Input;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.Controls.Common;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
    using Selnevel.elroVo.CommonUI.ToolBarDialog;
    using Selnevel.elroVo.Library.UI;
    using CDtDefines = Selnevel.elroVo.CommonUI.Controls.CDtDefines;

    /// <summary>
    ///     CDtRibbonViewModel
    /// </summary>
    /// <seealso cref="Selnevel.elroVo.CommonUI.MVVMToolKit.CDtViewModelBase" />
    public class CDtRibbonViewModelBaseCore : CDtViewModelBase, IDisposable
    {
        #region Constants and Fields

        private const int CLASS_ID = 3;

        /// <summary>
        /// Cache filled once by GetDefaultRibbonInfo through LoadDefaultRibbonInfo and never
        /// cleared here, so the default settings file is read at most once per instance and every
        /// caller shares the same object.
        /// </summary>
        private CDtRibbonCustomizeRibbonInfo m_defaultRibbonInfo;

        /// <summary>
        /// Backing field for AvailableRibbonControlDataDictionary; stays null until that property
        /// is first read, then holds whatever the virtual
        /// InitializeAvailableRibbonControlDataDictionary returned.
        /// </summary>
        private Dictionary<string, CDtRibbonControlData> _availableRibbonControlDataDictionary;

        /// <summary>
        ///     <para>RibbonTab control collection displayed in the ribbon control.</para>
        /// </summary>
        private ObservableCollection<RibbonTab> _ribbonTabList;

        /// <summary>
        ///     <para>Toolbar control object to display in Ribbon.</para>
        /// </summary>
        private CDtQuickAccessToolBarManager _quickAccessToolBarManager;

        /// <summary>
        /// Toolbar control object to display in Ribbon.
        /// </summary>
        private RibbonQuickAccessToolBar _ribbonQuickAccessToolBar;

        /// <summary>
        ///     <para>RibbonControlSizeDefinition for QAT item controls displayed in Ribbon.</para>
        /// </summary>
        private RibbonControlSizeDefinition _ribbonControlSizeDefinition;

        /// <summary>
        /// CaptionﾌID
        /// </summary>
        private string m_messageCaptionID = string.Empty;

        /// <summary>
        /// RibbonTabのモードの拡張性を表すフラグ
        /// </summary>
        private IList<string> m_modalTabIDList;

        /// <summary>
        /// RibbonTabのコンテキストタブの拡張性を表すフラグ
        /// </summary>
        private IList<string> m_contextTabIDList;

        /// <summary>
        /// QATにボタンを追加するためのCommand
        /// </summary>
        private CDtRelayCommand _qatAddCommand;

        /// <summary>
        /// QATからボタンを削除するためのCommand
        /// </summary>
        private CDtRelayCommand _qatDeleteCommand;

        /// <summary>
        /// QATを下へ表示するためのCommand
        /// </summary>
        private CDtRelayCommand _showQuickAccessToolBarBelowCommand;

        /// <summary>
        /// QATを上へ表示するためのCommand
        /// </summary>
        private CDtRelayCommand _showQuickAccessToolBarAboveCommand;

        /// <summary>
        ///  QATボタンをカスタマイズするためのCommand
        /// </summary>
        private CDtRelayCommand _qatCustomizeCommand;

        /// <summary>
        /// RibbonTabCustomizeを表示するためのCommand
        /// </summary>
        private CDtRelayCommand _ribbonTabCustomizeCommand;

        /// <summary>
        /// QATのサイズを変更するためのCommand
        /// </summary>
        private CDtRelayCommand _qatSwitchSizeCommand;

        /// <summary>
        /// QATの表示を切り替えるためのフラグ
        /// </summary>
        private bool _showQuickAccessToolBarOnTop = true;

        /// <summary>
        /// アプリケーション毎に異なるモード
        /// </summary>
        private IList<string> m_configurableModeList = new List<string> { CDtRibbonControlData.COMMON_MODE, string.Empty }; 

        #endregion

        #region Public Accessors

        /// <summary>
        /// Caption identifier passed to every message box this class shows and into the
        /// tab-customize parameter. Setting it raises no change notification, so it is expected to
        /// be set before any dialog or error message appears.
        /// </summary>
        public string MessageCaptionID
        {
            get
            {
                return this.m_messageCaptionID;
            }

            set
            {
                this.m_messageCaptionID = value;
            }
        }

        /// <summary>
        /// データファイルのパス
        /// </summary>
        protected string UserQatSettingsPath { get; set; }

        /// <summary>
        /// デフォルトファイルのパス
        /// </summary>
        protected string DefaultQatSettingsPath { get; set; }

        /// <summary>
        /// デフォルトファイル
        /// </summary>
        protected IXPathNavigable DefaultQatSettings { get; set; }

        /// <summary>
        /// データファイルのパス
        /// </summary>
        protected string UserRibbonSettingsPath { get; set; }

        /// <summary>
        /// デフォルトファイルのパス
        /// </summary>
        protected string DefaultRibbonSettingsPath { get; set; }

        /// <summary>
        /// ローカルアプリケーションデータのパス
        /// </summary>
        protected string LocalAppDataPath { get; set; }

        /// <summary>
        /// Gets or sets the user customize ribbon infomation.
        /// </summary>
        /// <value>The ribbon tab common customize information.</value>
        protected CDtRibbonCustomizeRibbonInfo UserTabCustomizeRibbonInfo { get; set; }

        /// <summary>
        /// カスタマイズ可能なコントロールのリスト
        /// </summary>
        public Dictionary<string, CDtRibbonControlData> AvailableRibbonControlDataDictionary
        {
            get
            {
                // Built on first access through the virtual initializer, so a derived class
                // decides the contents. With the base initializer the dictionary is empty, which
                // makes CanQatAddExecute return false for everything and makes
                // RemoveDeletedControlInfo strip every control from ordinary tabs.
                if (_availableRibbonControlDataDictionary == null)
                {
                    _availableRibbonControlDataDictionary = this.InitializeAvailableRibbonControlDataDictionary();
                }

                return _availableRibbonControlDataDictionary;
            }
        }

        /// <summary>
        /// カスタマイズ可能なコントロールのリストの初期化
        /// </summary>
        /// <returns>カスタマイズ可能なコントロールのリスト</returns>
        protected virtual Dictionary<string, CDtRibbonControlData> InitializeAvailableRibbonControlDataDictionary()
        {
            // Base implementation supplies no controls; derived classes are expected to override
            // this to list the controls that may be customized, keyed by control ID.
            return new Dictionary<string, CDtRibbonControlData>();
        }

        /// <summary>
        /// カスタマイズ可能なコントロールのリスト
        /// </summary>
        public IList<string> NotAddableIDList
        {
            // Handed to the QAT customize dialog by QatCustomizeExecute; both constructors assign
            // it, so it is never null after construction.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Ribbon tab list.
        /// </summary>
        /// <value>The Ribbon tab list.</value>
        public ObservableCollection<RibbonTab> RibbonTabList
        {
            get
            {
                // Lazily created; Dispose sets the field back to null, so reading the property
                // afterwards yields a fresh empty collection rather than the disposed one.
                if (_ribbonTabList == null)
                {
                    _ribbonTabList = new ObservableCollection<RibbonTab>();
                }

                return _ribbonTabList;
            }
        }

        /// <summary>
        /// <para>QAT ToolBarManager object to display in Ribbon.</para>
        /// </summary>
        public CDtQuickAccessToolBarManager QuickAccessToolBarManager
        {
            get
            {
                if (_quickAccessToolBarManager == null)
                {
                    // The manager receives the current values of the QAT path and settings
                    // properties plus the same RibbonTabList and RibbonQuickAccessToolBar
                    // instances this view model exposes, and this view model as its last argument.
                    // Because it is built only once, changing those path properties after this
                    // point does not reach the manager.
                    this._quickAccessToolBarManager = new CDtQuickAccessToolBarManager(
                        this.UserQatSettingsPath,
                        this.DefaultQatSettingsPath,
                        this.DefaultQatSettings,
                        this.LocalAppDataPath,
                        this.RibbonTabList,
                        this.RibbonQuickAccessToolBar,
                        CDtRibbonViewModelHelper.GetRibbonControlFromQatID,
                        this);
                }

                return _quickAccessToolBarManager;
            }
        }

        /// <summary>
        /// <para>Toolbar control object to display in Ribbon.</para>
        /// </summary>
        public RibbonQuickAccessToolBar RibbonQuickAccessToolBar
        {
            get
            {
                // Created on demand so the manager built above and any XAML binding share one
                // toolbar instance.
                if (_ribbonQuickAccessToolBar == null)
                {
                    _ribbonQuickAccessToolBar = new RibbonQuickAccessToolBar();
                }

                return _ribbonQuickAccessToolBar;
            }
        }

        /// <summary>
        /// <para>QAT item definition to display in Ribbon.</para>
        /// </summary>
        public RibbonControlSizeDefinition RibbonControlSizeDef
        {
            get
            {
                // Lazy creation on read guarantees that IsQuickAccessToolBarItemLabel and
                // QuickAccessToolBarItemBottomImageSize always operate on a non-null definition.
                if (_ribbonControlSizeDefinition == null)
                {
                    _ribbonControlSizeDefinition = new RibbonControlSizeDefinition();
                }

                return _ribbonControlSizeDefinition;
            }

            set
            {
                // When a definition already exists, the value is stored and announced only if
                // Equals reports a difference. When the field is null the value is stored and
                // announced unconditionally. Storing null is allowed, but the next read creates a
                // new default definition.
                if (_ribbonControlSizeDefinition != null)
                {
                    if (!Equals(_ribbonControlSizeDefinition, value))
                    {
                        this._ribbonControlSizeDefinition = value;
                        this.NotifyPropertyChanged("RibbonControlSizeDef");
                    }
                }
                else
                {
                    this._ribbonControlSizeDefinition = value;
                    this.NotifyPropertyChanged("RibbonControlSizeDef");
                }
            }
        }

        /// <summary>
        /// <para>【QAT Item】Gets or sets a value indicating whether to display the caption of the control displayed on the QAT.</para>
        /// <para>[QATに表示しているコントロールのキャプションを表示するかを取得または設定する値]</para>
        /// </summary>
        public bool IsQuickAccessToolBarItemLabel
        {
            get
            {
                return this.RibbonControlSizeDef.IsLabelVisible;
            }

            set
            {
                // Mutates the shared definition object in place and raises notifications for both
                // this property and RibbonControlSizeDef, so bindings to either the flag or the
                // whole definition refresh.
                if (!Equals(this.RibbonControlSizeDef.IsLabelVisible, value))
                {
                    this.RibbonControlSizeDef.IsLabelVisible = value;
                    this.NotifyPropertyChanged("IsQuickAccessToolBarItemLabel");
                    this.NotifyPropertyChanged("RibbonControlSizeDef");
                }
            }
        }

        /// <summary>
        /// <para>[QAT Item] Gets or sets the size of the image displayed on the QAT control.</para>
        /// <para>[QATに表示しているコントロールのイメージのサイズを取得、設定する値]</para>
        /// </summary>
        public RibbonImageSize QuickAccessToolBarItemBottomImageSize
        {
            get { return this.RibbonControlSizeDef.ImageSize; }

            set
            {
                // Same in-place update as the label flag; SwitchQATSizeCommandExecute toggles this
                // value between Small and Large.
                if (!Equals(this.RibbonControlSizeDef.ImageSize, value))
                {
                    this.RibbonControlSizeDef.ImageSize = value;
                    this.NotifyPropertyChanged("QuickAccessToolBarItemBottomImageSize");
                    this.NotifyPropertyChanged("RibbonControlSizeDef");
                }
            }
        }

        /// <summary>
        /// QATをどちらに表示するかを制御するためのフラグ.
        /// trueならばQATを上に表示する.
        /// falseならばQATを下に表示する.
        /// </summary>
        public bool ShowQuickAccessToolBarOnTop
        {
            get
            {
                return this._showQuickAccessToolBarOnTop;
            }

            set
            {
                // Moving the toolbar in either direction resets the item image size to Small
                // before announcing the change. For example, switching from below to above while
                // the size is Large stores Small, and that setter raises its own notifications
                // only because the size actually changed.
                if (!Equals(this._showQuickAccessToolBarOnTop, value))
                {
                    this._showQuickAccessToolBarOnTop = value;

                    /* Label表示は下に表示する際のサイズになる */
                    QuickAccessToolBarItemBottomImageSize = RibbonImageSize.Small;
                    this.NotifyPropertyChanged("ShowQuickAccessToolBarOnTop");                    
                }
            }
        }

        /// <summary>
        /// RibbonTabのモード切えが可能かどうかを設定するフラグ.
        /// </summary>
        public IList<string> ModalTabIDList
        {
            get
            {
                // Lazily creates an empty list. SetModalTabIDList may later replace the field with
                // a caller's list, or with null, in which case this getter creates a new empty
                // list again.
                if (m_modalTabIDList == null)
                {
                    m_modalTabIDList = new List<string>();
                }

                return m_modalTabIDList;
            }
        }

        /// <summary>
        /// RibbonTabのコンテキストタブが可能かどうかを設定するフラグ.
        /// </summary>
        public IList<string> ContextTabIDList
        {
            get
            {
                if (m_contextTabIDList == null)
                {
                    m_contextTabIDList = new List<string>();
                }

                return m_contextTabIDList;
            }
        }

        /// <summary>
        /// アプリケーション毎に異なるモードのリスト.
        /// </summary>
        public IList<string> ConfigurableModeList
        {
            // No lazy creation is needed because both constructors leave this list holding
            // COMMON_MODE followed by an empty string at its end. getCustomizeTabInfo passes it to
            // the ribbon merge.
            get
            {
                return m_configurableModeList;
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// CDtRibbonViewModel Constractor
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public CDtRibbonViewModelBaseCore()
        {
            // Only the not-addable list is set here; the configurable mode list keeps its field
            // initializer of COMMON_MODE plus an empty string.
            this.NotAddableIDList = new List<string>();
        }

        /// <summary>
        /// CDtRibbonViewModel Constractor
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public CDtRibbonViewModelBaseCore(IList<string> i_configurableModeList, IList<string> i_NotAddableRibbonControlDataIDList)
        {
            // The caller's list is kept by reference and then has two entries appended, so the
            // caller sees them too. For example, passing {"A"} leaves {"A", COMMON_MODE, ""}, and
            // the list must accept Add. Passing the same list to two instances appends the pair
            // twice.
            m_configurableModeList = i_configurableModeList;

            if (m_configurableModeList == null)
            {
                m_configurableModeList = new List<string>()
                {
                    CDtRibbonControlData.COMMON_MODE,
                    string.Empty
                };
            }
            else
            {
                m_configurableModeList.Add(CDtRibbonControlData.COMMON_MODE);
                m_configurableModeList.Add(string.Empty);
            }

            // A null argument is replaced with an empty list, keeping NotAddableIDList non-null
            // for the QAT customize dialog.
            if (i_NotAddableRibbonControlDataIDList == null)
            {
                i_NotAddableRibbonControlDataIDList = new List<string>();
            }

            this.NotAddableIDList = i_NotAddableRibbonControlDataIDList;
        }
        #endregion

        #region Methods

        /// <summary>
        /// モード切り替えのために使われる. 
        /// 解約が進むまでは他の方法でRibbonTabのモード切え可能のOn/Offを切り替えるのは禁止する
        /// </summary>
        /// <param name="i_modalTabIDList">i_modalTabIDList</param>
        public void SetModalTabIDList(IList<string> i_modalTabIDList)
        {
            // Stores the caller's list by reference, so later edits the caller makes to it are
            // visible when getCustomizeTabInfo merges settings. Passing null makes the getter fall
            // back to a new empty list.
            this.m_modalTabIDList = i_modalTabIDList;
        }

        /// <summary>
        /// コンテキストタブのために使われる. 
        /// 解約が進むまでは他の方法でRibbonTabのコンテキストタブ可能のOn/Offを切り替えるのは禁止する
        /// </summary>
        /// <param name="i_contextTabIDList">i_contextTabIDList</param>
        public void SetContextTabIDList(IList<string> i_contextTabIDList)
        {
            // Same by-reference replacement as SetModalTabIDList, for the contextual-tab ID list
            // used in the merge.
            this.m_contextTabIDList = i_contextTabIDList;
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern; finalization is suppressed because all cleanup happens in
            // the managed branch below.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_quickAccessToolBarManager", Justification = "To avoid the duplicate process of Dispose(), _quickAccessToolBarManager is disposed in the viewmodelbase without exception.")]
        private void Dispose(bool disposing)
        {
            // Only managed cleanup exists, so the false path (finalizer) does nothing.
            if (disposing)
            {
                if (this._ribbonTabList != null)
                {
                    // Clearing before dropping the reference raises a collection reset, so a
                    // ribbon bound to this collection removes its tabs instead of keeping them.
                    this._ribbonTabList.Clear();
                    this._ribbonTabList = null;
                }

                if (this._quickAccessToolBarManager != null)
                {
                    // Disposes the manager only if it was ever created through the lazy property.
                    this._quickAccessToolBarManager.Dispose();
                }

                if (this._ribbonQuickAccessToolBar != null)
                {
                    // Dropping the reference means a later read of RibbonQuickAccessToolBar
                    // creates a new toolbar.
                    this._ribbonQuickAccessToolBar = null;
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// <para>【Quick Access Toolbar/Information button use】 Command to register the quick access toolbar.</para>
        /// <para>[Quick Access Toolbar/情報ボタン利用] クイックアクセスツールバーに登録するためのコマンド.</para>
        /// </summary>
        public ICommand QatAddCommand
        {
            get
            {
                if (_qatAddCommand == null)
                {
                    // Each command is created once and reused, so bindings keep the same ICommand
                    // instance and its CanExecute delegate.
                    this._qatAddCommand = new CDtRelayCommand(this.QatAddExecute, this.CanQatAddExecute);
                }

                return _qatAddCommand;
            }
        }

        /// <summary>
        /// QatAddCommandの処理
        /// </summary>
        /// <param name="parameter">QatAddCommandのパラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "QatAddExecute() is called from the XML.So need to validate for null.")]
        protected virtual void QatAddExecute(object parameter)
        {
            // Expects the parameter to be a RibbonMenuItem hosted in a ContextMenu, whose
            // PlacementTarget is the ribbon element that was right-clicked. The casts are
            // unchecked here because CanQatAddExecute enables the command only when that shape
            // holds.
            var contextMenu = (parameter as RibbonMenuItem).Parent as ContextMenu;
            var ribbonContextFrameworkElement = contextMenu.PlacementTarget as FrameworkElement;
            this.QuickAccessToolBarManager.QatAddExecute(ribbonContextFrameworkElement);
        }

        /// <summary>
        /// コマンドが使用できるかを判断する処理
        /// </summary>
        /// <param name="parameter">QatAddCommand実行のためのパラメータ</param>
        /// <returns>コマンドが使用できるか</returns>
        protected virtual bool CanQatAddExecute(object parameter)
        {
            // Returns false early when the parameter is not a menu item or its parent is not a
            // context menu with a placement target, so the menu entry shows disabled.
            RibbonMenuItem ribbonMenuItem = parameter as RibbonMenuItem;
            if (ribbonMenuItem == null)
            {
                return false;
            }

            ContextMenu contextMenu = ribbonMenuItem.Parent as ContextMenu;
            if (contextMenu == null || contextMenu.PlacementTarget == null)
            {
                return false;
            }

            bool isEnabledQATAdd = false;

            try
            {
                // The owning Ribbon is read from the RibbonControlService attached property on the
                // clicked element. The helper then picks the element that can go on the QAT, and
                // that element's QAT ID is what gets compared.
                Ribbon ribbon = contextMenu.PlacementTarget.GetValue(RibbonControlService.RibbonProperty) as Ribbon;
                var element = CDtRibbonViewModelHelper.FindElementThatCanBeAddedToQAT(contextMenu.PlacementTarget);
                object qatId = RibbonControlService.GetQuickAccessToolBarId(element);

                if (ribbon != null && ribbon.QuickAccessToolBar != null && qatId != null)
                {
                    bool containsRibbonControlID = false;
                    // Linear scan requiring both a matching ID and the QAT bit in CustomizeType.
                    // For example, a control whose ID matches but whose CustomizeType lacks
                    // DtCustomizeType.QAT keeps the command disabled.
                    foreach (var pair in this.AvailableRibbonControlDataDictionary)
                    {
                        if (object.Equals(pair.Value.ID, qatId) && (pair.Value.CustomizeType & DtCustomizeType.QAT) != 0)
                        {
                            containsRibbonControlID = true;
                            break;
                        }
                    }

                    if (containsRibbonControlID)
                    {
                        bool containsQatId = false;

                        // Even a permitted control is refused if an item with the same QAT ID is
                        // already on the toolbar, so the same control is not added twice.
                        foreach (object item in ribbon.QuickAccessToolBar.Items)
                        {
                            DependencyObject downCast = item as DependencyObject;

                            if (downCast != null
                                && object.Equals(RibbonControlService.GetQuickAccessToolBarId(downCast), qatId))
                            {
                                containsQatId = true;
                                break;
                            }
                        }

                        if (containsQatId == false)
                        {
                            isEnabledQATAdd = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while inspecting the ribbon is logged and the method falls through
                // to return false, disabling the menu item instead of raising from CanExecute.
                CDtDefines.Logger.LogErrorException(ex);
            }

            return isEnabledQATAdd;
        }

        /// <summary>
        /// <para>【Quick Access Toolbar/Delete from Information button use】 Command to delete from the quick access toolbar.</para>
        /// <para>[Quick Access Toolbar/情報ボタン利用] クイックアクセスツールバーから削除するためのコマンド.</para>
        /// </summary>
        public ICommand QatDeleteCommand
        {
            get
            {
                if (_qatDeleteCommand == null)
                {
                    this._qatDeleteCommand = new CDtRelayCommand(this.QatDeleteExecute, this.CanQatDeleteExecute);
                }

                return _qatDeleteCommand;
            }
        }

        /// <summary>
        /// QatDeleteCommandの処理
        /// </summary>
        /// <param name="parameter">QatDeleteCommandのパラメータ</param>
        protected virtual void QatDeleteExecute(object parameter)
        {
            // Like QatAddExecute, this relies on CanQatDeleteExecute having confirmed the
            // menu-item/context-menu shape, and skips the call only when no placement target
            // exists.
            var contextMenu = (parameter as RibbonMenuItem).Parent as ContextMenu;
            var uiElement = contextMenu.PlacementTarget;
            if (uiElement != null)
            {
                this.QuickAccessToolBarManager.QatDeleteExecute(uiElement);
            }
        }

        /// <summary>
        /// コマンドが使用できるかを判断する処理
        /// </summary>
        /// <param name="parameter">QatDeleteCommand実行のためのパラメータ</param>
        /// <returns>コマンドが使用できるか</returns>
        protected virtual bool CanQatDeleteExecute(object parameter)
        {
            bool isEnabledQATDelete = false;

            // Enabled only when the right-clicked element reports through RibbonControlService
            // that it is currently in the quick access toolbar; any other parameter shape yields
            // false.
            if (parameter is RibbonMenuItem && (parameter as RibbonMenuItem).Parent is ContextMenu)
            {
                ContextMenu ribbonContextMenu = (parameter as RibbonMenuItem).Parent as ContextMenu;

                if (ribbonContextMenu.PlacementTarget != null)
                {
                    isEnabledQATDelete = RibbonControlService.GetIsInQuickAccessToolBar(ribbonContextMenu.PlacementTarget);
                }
            }

            return isEnabledQATDelete;
        }

        /// <summary>
        /// <para>【Quick Access Toolbar/Context Menu use】 Command to display the quick access toolbar downward.</para>
        /// <para>[Quick Access Toolbar/情報ボタン利用] クイックアクセスツールバーを下に表示するためのコマンド.</para>
        /// </summary>
        public ICommand ShowQuickAccessToolBarBelowCommand
        {
            get
            {
                if (_showQuickAccessToolBarBelowCommand == null)
                {
                    this._showQuickAccessToolBarBelowCommand = new CDtRelayCommand(this.ShowQuickAccessToolBarBelowExecute, this.CanShowQuickAccessToolBarBelowExecute);
                }

                return _showQuickAccessToolBarBelowCommand;
            }
        }

        /// <summary>
        /// ShowQuickAccessToolBarBelowCommandの処理
        /// </summary>
        /// <param name="parameter">ShowQuickAccessToolBarBelowCommandのパラメータ</param>
        protected virtual void ShowQuickAccessToolBarBelowExecute(object parameter)
        {
            // Delegates the move to the manager; the ShowQuickAccessToolBarOnTop property here is
            // not changed by this method itself.
            this.QuickAccessToolBarManager.ShowQuickAccessToolBarBelowExecute(parameter);
        }

        /// <summary>
        /// コマンドが使用できるかを判断する処理
        /// </summary>
        /// <param name="parameter">ShowQuickAccessToolBarBelowCommand実行のためのパラメータ</param>
        /// <returns>コマンドが使用できるか</returns>
        protected virtual bool CanShowQuickAccessToolBarBelowExecute(object parameter)
        {
            // Always enabled; the base gives no condition for moving the toolbar.
            return true;
        }

        /// <summary>
        /// <para>【Quick Access Toolbar/Context Menu use】 Command to display the quick access toolbar upward.</para>
        /// <para>[Quick Access Toolbar/情報ボタン利用] クイックアクセスツールバーを上に表示するためのコマンド.</para>
        /// </summary>
        public ICommand ShowQuickAccessToolBarAboveCommand
        {
            get
            {
                if (_showQuickAccessToolBarAboveCommand == null)
                {
                    this._showQuickAccessToolBarAboveCommand = new CDtRelayCommand(this.ShowQuickAccessToolBarAboveExecute, this.CanShowQuickAccessToolBarAboveExecute);
                }

                return _showQuickAccessToolBarAboveCommand;
            }
        }

        /// <summary>
        /// ShowQuickAccessToolBarAboveCommandの処理
        /// </summary>
        /// <param name="parameter">ShowQuickAccessToolBarAboveCommandのパラメータ</param>
        protected virtual void ShowQuickAccessToolBarAboveExecute(object parameter)
        {
            this.QuickAccessToolBarManager.ShowQuickAccessToolBarAboveExecute(parameter);
        }

        /// <summary>
        /// コマンドが使用できるかを判断する処理
        /// </summary>
        /// <param name="parameter">ShowQuickAccessToolBarAboveCommand実行のためのパラメータ</param>
        /// <returns>コマンドが使用できるか</returns>
        protected virtual bool CanShowQuickAccessToolBarAboveExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// <para> [Quick Access Toolbar] Command to Customize.</para>
        /// <para>[Quick Access Toolbar]""カスタマイズ""用のコマンドです。</para>
        /// </summary>
        public ICommand QatCustomizeCommand
        {
            get
            {
                if (_qatCustomizeCommand == null)
                {
                    this._qatCustomizeCommand = new CDtRelayCommand(this.QatCustomizeExecute, this.CanQatCustomizeExecute);
                }

                return _qatCustomizeCommand;
            }
        }

        /// <summary>
        /// QatCustomizeCommandの処理
        /// </summary>
        /// <param name="parameter">QatCustomizeCommandのパラメータ</param>
        protected virtual void QatCustomizeExecute(object parameter)
        {
            // The owner window is found only when the parameter is a DependencyObject; otherwise
            // the dialog is shown with a null owner.
            DependencyObject obj = parameter as DependencyObject;
            Window ownerWindow = null;

            if (obj != null)
            {
                ownerWindow = Window.GetWindow(obj);
            }

            // Converts the ribbon control dictionary into the toolbar-customize data shape the
            // manager's dialog expects, keyed as returned by the helper.
            Dictionary<string, CDtToolBarCustomizeData> allToolBarControlDataDictionary =
                CDtRibbonViewModelHelper.ConvertToolbarToAvailableRibbonControlDataDictionary(AvailableRibbonControlDataDictionary);
            this.QuickAccessToolBarManager.ShowToolBarCustomizeDialog(
                ownerWindow, allToolBarControlDataDictionary, this.NotAddableIDList);
        }

        /// <summary>
        /// コマンドが使用できるかを判断する処理
        /// </summary>
        /// <param name="parameter">QatCustomizeCommand実行のためのパラメータ</param>
        /// <returns>コマンドが使用できるか</returns>
        protected virtual bool CanQatCustomizeExecute(object parameter)
        {
            // Shares the CanShowCustomizeDialog flag with RibbonTabCustomizeCommand, so a derived
            // class can disable both customize dialogs with one setting.
            return this.CanShowCustomizeDialog;
        }

        /// <summary>
        /// <para>[Ribbon tab] Command to Customize.</para>
        /// <para>[Ribbon tab ]""カスタマイズ""用のコマンドです。</para>
        /// </summary>
        public ICommand RibbonTabCustomizeCommand
        {
            get
            {
                if (_ribbonTabCustomizeCommand == null)
                {
                    this._ribbonTabCustomizeCommand = new CDtRelayCommand(this.ribbonTabCustomizeExecute, this.CanRibbonTabCustomizeExecute);
                }

                return _ribbonTabCustomizeCommand;
            }
        }

        /// <summary>
        /// RibbonTabカスタマイズ用のパラメータの取得.
        /// </summary>
        /// <returns>RibbonTabカスタマイズ用のパラメータ</returns>
        protected virtual CDtRibbonTabCustomizeParameter InitializeRibbonTabCustomizeDialog()
        {
            // Declared outside the try so the finally block can log the built parameter, or null
            // when an exception stopped construction.
            CDtRibbonTabCustomizeParameter customizeParameter = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(InitializeRibbonTabCustomizeDialog)));

                try
                {
                    // Loads the user settings once and caches them; a CDtRibbonCustomizeException
                    // is logged and rethrown so RibbonTabCustomizeExecuteCore can show the error
                    // message.
                    this.LoadCustomizeInfo();
                }
                catch (CDtRibbonCustomizeException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }

                // Only the common mode is offered, with its display key formed by appending
                // "GlossaryID". The same dictionary is passed below as both the mode dictionary
                // and the tab-header dictionary.
                Dictionary<string, string> modeDictionary = new Dictionary<string, string>();
                modeDictionary.Add(CDtRibbonControlData.COMMON_MODE, CDtRibbonControlData.COMMON_MODE + "GlossaryID");

                // Works on a deep copy so that edits made in the dialog do not reach the live
                // UserTabCustomizeRibbonInfo until FinalizeRibbonTabCustomize accepts them.
                var newRootInfo = this.UserTabCustomizeRibbonInfo.DeepClone();

                // Prunes controls whose IDs are no longer in AvailableRibbonControlDataDictionary.
                // Ordinary tabs are pruned regardless of the IsCustomize flag, and modal and
                // contextual tabs are left untouched.
                var deletedControl = RemoveDeletedControlInfo(newRootInfo, false);
                if (deletedControl != null && deletedControl.Count > 0)
                {
                    // When anything was pruned, the pruned state becomes the user settings through
                    // a second clone, so the dialog's copy stays separate, and is saved at once. A
                    // save failure is only logged and the dialog still opens.
                    this.UserTabCustomizeRibbonInfo = newRootInfo.DeepClone();
                    try
                    {
                        this.SaveUserCustomizeTabInfo();
                    }
                    catch (CDtRibbonCustomizeException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }

                // Labels and images are filled into the dialog copy only; the user settings were
                // cloned before this step, so the completed values are not stored back.
                CDtRibbonViewModelHelper.LabelCompletion(this.RibbonTabList, this.AvailableRibbonControlDataDictionary, newRootInfo);
                CDtRibbonViewModelHelper.ImageSourceCompletion(this.AvailableRibbonControlDataDictionary, newRootInfo);

                string currentSelectedRibbonTabId = null;
                IList<string> modeList = null;

                /* ダイアログで表示するモードがある場合 */
                if (modeDictionary.Count > 0)
                {
                    /* カスタマイズできるRibbonTabがある場合 */
                    if (newRootInfo.Tabs.Count > 0)
                    {
                        // Uses the tab currently selected in the ribbon. Its DataContext is cast
                        // to IDtRibbonTabViewModel to read the ID that is then looked up among the
                        // customizable tabs.
                        RibbonTab ribbonTabViewModel = this.RibbonTabList.FirstOrDefault(x => x.IsSelected == true);

                        CDtRibbonCustomizeTabInfo currentSelectedRibbonTabInfo = null;
                        if (ribbonTabViewModel != null)
                        {
                            /* 今選ばれているRibbonTabがDialogに表示されているかチェックするためにIDだけ持つ */
                            currentSelectedRibbonTabId = (ribbonTabViewModel.DataContext as IDtRibbonTabViewModel).RibbonTabID;

                            /* 今選ばれているRibbonTabがDialogに表示されているかをチェック */
                            currentSelectedRibbonTabInfo =
                                newRootInfo.Tabs.FirstOrDefault(x => x.ID.Equals(currentSelectedRibbonTabId));
                        }

                        // Falls back to the first customizable tab when no ribbon tab is selected
                        // or the selected one is not in the customize list, for example a
                        // contextual tab.
                        if (currentSelectedRibbonTabInfo == null)
                        {
                            currentSelectedRibbonTabId = newRootInfo.Tabs[0].ID;
                        }
                    }

                    modeList = new List<string>() { CDtRibbonControlData.COMMON_MODE };
                }

                // COMMON_MODE is listed as a mode the dialog must not allow deleting.
                var cannotDeleteModeList = new List<string>() { CDtRibbonControlData.COMMON_MODE }; // 変更不可なモード
                customizeParameter = new CDtRibbonTabCustomizeParameter(
                    this.MessageCaptionID, 
                    newRootInfo, 
                    this.AvailableRibbonControlDataDictionary.Values,
                    modeDictionary,
                    modeDictionary,
                    cannotDeleteModeList,
                    modeList,
                    currentSelectedRibbonTabId);
                return customizeParameter;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(InitializeRibbonTabCustomizeDialog)),
                    "customizeParameter={0}",
                    customizeParameter);
            }
        }

        /// <summary>
        /// user設定データの保存
        /// </summary>
        protected virtual void SaveUserCustomizeTabInfo()
        {
            // Wraps an ArgumentException from the inner save into a CDtRibbonCustomizeException
            // that carries the user settings path with "CUC" and 2. Customize exceptions pass
            // through unchanged.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(SaveUserCustomizeTabInfo)));
                this.SaveUserCustomizeTabInfo(this.UserTabCustomizeRibbonInfo);
            }
            catch (ArgumentException ex)
            {
                throw new CDtRibbonCustomizeException(
                    ex.Message, ex, this.UserRibbonSettingsPath, "CUC", 2);
            }
            catch (CDtRibbonCustomizeException)
            {
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(SaveUserCustomizeTabInfo)));
            }
        }

        /// <summary>
        /// user設定データの保存
        /// </summary>
        /// <param name="i_ribbonTabCustomizeRootInfo">カスタマイズツール保持データ</param>
        protected virtual void SaveUserCustomizeTabInfo(CDtRibbonCustomizeRibbonInfo i_ribbonTabCustomizeRootInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(SaveUserCustomizeTabInfo)), "Argument1 = {0}", i_ribbonTabCustomizeRootInfo);
                // Writes the given info to the user settings path, with the default settings path
                // also supplied to the writer.
                CDtRibbonCustomizeXmlDocument.SaveUserCustomizeRibbonTabListXmlDocument(
                        this.UserRibbonSettingsPath, this.DefaultRibbonSettingsPath, i_ribbonTabCustomizeRootInfo);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // An ArgumentException is reported to the user here before rethrowing, using the
                // window of the first tab, so at least one tab must exist. This is why
                // RibbonTabCustomizeExecuteCore skips its own message when the inner exception is
                // an ArgumentException.
                CDtCommonUIMessageBoxBase.ShowMessageBox(
                    Window.GetWindow(this.RibbonTabList[0]),
                    this.MessageCaptionID,
                    "MG_COM_0001",
                    new string[] { CDtCommonUIMessageBoxBase.CreateErrorCode(3, 1) });
                throw;
            }
            catch (CDtRibbonCustomizeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(SaveUserCustomizeTabInfo)));
            }
        }

        /// <summary>
        /// ドキュメントで表示するモードのリストに基づいて変更したRibbonTabを登録する. 
        /// <param name="i_rootInfo">ダイアログに表示しているデータ</param>
        /// <param name="i_selectedRibbonTabId">選択状態が表示しているRibbonTabのID</param>
        /// <param name="i_selectedModeKey">選択状態が表示しているモード</param>
        /// </summary>
        protected virtual void FinalizeRibbonTabCustomize(CDtRibbonCustomizeRibbonInfo i_rootInfo, string i_selectedRibbonTabId, string i_selectedModeKey)
        {
            // Kept for rollback: if applying or saving fails, RecoverRibbontab restores this
            // previous info.
            var oldUserTabCustomizeRibbonInfo = this.UserTabCustomizeRibbonInfo;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(FinalizeRibbonTabCustomize)), "i_rootInfo={0}, i_selectedRibbonTabId={1}, i_selectedModeKey={2}", i_rootInfo, i_selectedRibbonTabId, i_selectedModeKey);
                // Assigned before applying and saving because both the apply call and the
                // parameterless save read UserTabCustomizeRibbonInfo.
                this.UserTabCustomizeRibbonInfo = i_rootInfo;
                // Uses the four-argument overload limited to displayed tabs; in this base class
                // that overload is empty and derived classes supply the real work.
                this.ApplyCustomizeRibbonTab(
                    this.UserTabCustomizeRibbonInfo,
                    i_selectedRibbonTabId, 
                    i_selectedModeKey,
                    DtUpdateRibbonTabTarget.DisplayRibbonTab);

                if (i_rootInfo != null)
                {
                    foreach (var tabInfo in i_rootInfo.Tabs)
                    {
                        // Key tips are refreshed only for visible, non-contextual, non-modal tabs.
                        // SingleOrDefault throws if two live tabs share an ID, and that exception
                        // is not one of the caught types.
                        if ((!tabInfo.IsContextual) && (!tabInfo.IsModal) && (tabInfo.IsVisible))
                        {
                            System.Windows.Controls.Ribbon.RibbonTab ribbonTab = 
                                this.RibbonTabList.SingleOrDefault(x => (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(tabInfo.ID, StringComparison.Ordinal));

                            if (ribbonTab != null)
                            {
                                this.UpdateKeyTip(ribbonTab, tabInfo);
                            }
                        }
                    }
                }

                // Saving comes last, so a failed save also undoes the already-applied UI through
                // the catch blocks below.
                this.SaveUserCustomizeTabInfo();
            }
            catch (CDtRibbonCustomizeException)
            {
                // Only customize and key-tip exceptions trigger rollback and are rethrown; other
                // exception types propagate without restoring the previous settings.
                this.RecoverRibbontab(oldUserTabCustomizeRibbonInfo, i_selectedRibbonTabId, i_selectedModeKey, i_rootInfo);

                throw;
            }
            catch (CDtKeytipCreateException)
            {
                this.RecoverRibbontab(oldUserTabCustomizeRibbonInfo, i_selectedRibbonTabId, i_selectedModeKey, i_rootInfo);

                throw;
            }
            finally
            {
                // Clears the selection flag the dialog left on the accepted info, which after a
                // successful run is the same object as UserTabCustomizeRibbonInfo.
                resetRibbonCustomizeInfoIsSelected(i_rootInfo);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(FinalizeRibbonTabCustomize)));
            }
        }

        /// <summary>
        /// RibbonTabCustomize情報のRecover
        /// </summary>
        /// <param name="oldUserTabCustomizeRibbonInfo">oldUserTabCustomizeRibbonInfo</param>
        /// <param name="i_selectedRibbonTabId">i_selectedRibbonTabId</param>
        /// <param name="i_selectedModeKey">i_selectedModeKey</param>
        /// <param name="i_rootInfo">i_rootInfo</param>
        public void RecoverRibbontab(CDtRibbonCustomizeRibbonInfo oldUserTabCustomizeRibbonInfo, string i_selectedRibbonTabId, string i_selectedModeKey, CDtRibbonCustomizeRibbonInfo i_rootInfo)
        {
            // Restores the previous info and reapplies it through the three-argument overload,
            // which is separate from the four-argument one used by FinalizeRibbonTabCustomize. Key
            // tips are then recomputed for the tabs listed in i_rootInfo, matched by ID against
            // the live tabs.
            this.UserTabCustomizeRibbonInfo = oldUserTabCustomizeRibbonInfo;
            this.ApplyCustomizeRibbonTab(UserTabCustomizeRibbonInfo, i_selectedRibbonTabId, i_selectedModeKey);

            if (i_rootInfo != null)
            {
                foreach (var tabInfo in i_rootInfo.Tabs)
                {
                    if ((tabInfo.IsVisible) && (!tabInfo.IsContextual) && (!tabInfo.IsModal))
                    {
                        System.Windows.Controls.Ribbon.RibbonTab ribbonTab =
                            this.RibbonTabList.SingleOrDefault(x => (x.DataContext as IDtRibbonTabViewModel).RibbonTabID.Equals(tabInfo.ID, StringComparison.Ordinal));

                        if (ribbonTab != null)
                        {
                            this.UpdateKeyTip(ribbonTab, tabInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RibbonTabのカスタマイズボタンのエクスキュートで使われる
        /// </summary>
        /// <param name="parameter">カスタマイズボタンに指定されたパラメータ</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void ribbonTabCustomizeExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ribbonTabCustomizeExecute)), "Argument1 = {0}", parameter);
                // The owner window comes from the parameter only when it is a DependencyObject;
                // otherwise the dialog is shown without an owner.
                Window ownerWindow = null;

                DependencyObject obj = parameter as DependencyObject;
                if (obj != null)
                {
                    ownerWindow = Window.GetWindow(obj);
                }

                this.RibbonTabCustomizeExecuteCore(ownerWindow);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ribbonTabCustomizeExecute)));
            }
        }

        /// <summary>
        /// RibbonTabのカスタマイズボタンのエクスキュートで使われる
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        protected virtual void RibbonTabCustomizeExecuteCore(Window i_ownerWindow)
        {
            // Declared outside the try so the finally block can dispose the dialog on every path,
            // including exceptions thrown while building it.
            CDtRibbonCustomizeDialog customizeDlg = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RibbonTabCustomizeExecuteCore)), "i_ownerWindow:{0}", i_ownerWindow);

                var param = this.InitializeRibbonTabCustomizeDialog();

                // Captured before the dialog opens, so FinalizeRibbonTabCustomize and any rollback
                // reapply using the selection that existed at open time.
                string oldSelectedModeKey = param.CurrentSelectedModeKey;
                string oldSelectedRibbonTabId = param.CurrentSelectedRibbonTabID;

                customizeDlg = new CDtRibbonCustomizeDialog(
                                param.MessageCaptionID,
                                param.RibbonTabCustomizeRibbonInfo,
                                param.AllRibbonControlDataList,
                                param.CurrentSelectedRibbonTabID, 
                                param.ModeDictionary,
                                param.RibbonTabHeaderDictionary,
                                param.ModeList,
                                param.CannotDeleteMode,
                                param.CurrentSelectedModeKey,
                                null);

                // The dialog's reset action raises this event, and prepareResetEvent answers by
                // supplying the cached default ribbon info.
                customizeDlg.RibbonCustomizeDialogViewModel.PrepareResetEvent += new EventHandler(this.prepareResetEvent);

                // Only an explicit true result applies the changes; false or null discards the
                // dialog's edited copy.
                bool? isOk = customizeDlg.ShowDialog(i_ownerWindow);
                if (isOk == true)
                {
                    this.FinalizeRibbonTabCustomize(
                        customizeDlg.RibbonCustomizeDialogViewModel.RibbonCustomizeRibbonInfo, 
                        oldSelectedRibbonTabId, 
                        oldSelectedModeKey);
                }    
            }
            catch (CDtRibbonCustomizeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                /* メッセージ出力 (ex.Message) */
                string fileName = null;
                // Only the file name, not the full path, is put into the message.
                if (!string.IsNullOrWhiteSpace(ex.FilePath))
                {
                    fileName = Path.GetFileName(ex.FilePath);
                }

                // Skips the message when the inner cause is an ArgumentException, because
                // SaveUserCustomizeTabInfo already showed one for that case before wrapping it.
                if (!ex.InnerException.GetType().Equals(typeof(ArgumentException)))
                {
                    showMessageBox(
                        null,
                        "MG_COM_0009",          // エラー終了します。(それ以外)
                        3,                      // メッセージ種類(エラー)
                        2,                      // 下２桁のエラー番号
                        fileName,               // 置換文字列(パス)
                        this.MessageCaptionID); // Caption
                }
            }
            catch (CDtKeytipCreateException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Key-tip creation failures are reported with their own lower error number and are
                // not rethrown, so the ribbon stays usable after the rollback done in
                // FinalizeRibbonTabCustomize.
                ShowMessageBox(
                        null,
                        "MG_COM_0001",  // 想定外のエラーです。
                        3,              // メッセージ種類(エラー)
                        4,              // 下２桁のエラー番号
                        this.MessageCaptionID); // Caption
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other exception is logged and rethrown as a
                // CDtRibbonCustomizeUnexpectedException tagged "CUC", 3, 5; the finally block
                // still disposes the dialog.
                throw new CDtRibbonCustomizeUnexpectedException(ex.Message, ex, "CUC", 3, 5);
            }
            finally
            {
                if (customizeDlg != null)
                {
                    customizeDlg.Dispose();
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RibbonTabCustomizeExecuteCore)));
            }
        }

        /// <summary>
        /// <para>Display a message box for the error .</para>
        /// <para>エラーメッセージの表示.</para>
        /// </summary>
        /// <param name="i_window">Window object.</param>
        /// <param name="i_messageID">Message ID.</param>
        /// <param name="i_returnCode">Return code.</param>
        /// <param name="i_lowerData">Low-order error value.</param>
        /// <param name="i_fileName">File path.</param>
        /// <param name="i_captionId">Caption ID.</param>
        /// <returns>Result of DtMessageResult.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "All portions is validated before the access.Therefore, no problem")]
        private static DtMessageResult showMessageBox(
            Window i_window,
            string i_messageID,
            int i_returnCode,
            int i_lowerData,
            string i_fileName,
            string i_captionId)
        {
            // Builds the error code from the two numbers and passes it with the file name as
            // replacement strings, error code first and file name second.
            string errorCode = CDtCommonUIMessageBoxBase.CreateErrorCode(i_returnCode, i_lowerData);
            return CDtCommonUIMessageBoxBase.ShowMessageBox(i_window, i_captionId, i_messageID, new string[] { errorCode, i_fileName });
        }

        /// <summary>
        /// <para>Display a message box for the error .</para>
        /// <para>エラーメッセージの表示.</para>
        /// </summary>
        /// <param name="i_window">Window object.</param>
        /// <param name="i_messageID">Message ID.</param>
        /// <param name="i_returnCode">Return code.</param>
        /// <param name="i_lowerData">Low-order error value.</param>
        /// <param name="i_captionId">Caption ID.</param>
        /// <returns>Result of DtMessageResult.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "i_window", Justification = "All portions is validated before the access.Therefore, no problem")]
        protected static DtMessageResult ShowMessageBox(
            Window i_window,
            string i_messageID,
            int i_returnCode,
            int i_lowerData,
            string i_captionId)
        {
            // Same as showMessageBox but passes only the error code as a replacement string.
            string errorCode = CDtCommonUIMessageBoxBase.CreateErrorCode(i_returnCode, i_lowerData);
            return CDtCommonUIMessageBoxBase.ShowMessageBox(i_window, i_captionId, i_messageID, new string[] { errorCode });
        }

        /// <summary>
        /// リセット準備イベントの処理.
        /// ダイアログのViewModelにデフォルトのRibbon情報を設定する.
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void prepareResetEvent(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(prepareResetEvent)));
                // Events from any sender other than the dialog view model are ignored.
                var dialogVM = sender as CDtRibbonCustomizeDialogViewModel;
                if (dialogVM != null)
                {
                    try
                    {
                        // The default info is loaded on first use and cached. On failure the
                        // dialog's RibbonDefaultRibbonInfo is left as it was and an error message
                        // is shown instead of propagating.
                        dialogVM.RibbonDefaultRibbonInfo = this.GetDefaultRibbonInfo();
                    }
                    catch (CDtRibbonCustomizeException ex)
                    {
                        /* メッセージ出力 ()*/
                        CDtDefines.Logger.LogErrorException(ex);
                        
                        string fileName = null;
                        if (!string.IsNullOrWhiteSpace(ex.FilePath))
                        {
                            fileName = Path.GetFileName(ex.FilePath);
                        }

                        showMessageBox(
                              null,
                              "MG_COM_0009",   // エラー終了します。(それ以外)
                              3,               // メッセージ種類(エラー)
                              3,               // 下２桁のエラー番号
                              fileName,        // 置換文字列(パス)
                              this.MessageCaptionID);  //// Caption
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(prepareResetEvent)));
            }
        }

        /// <summary>
        /// デフォルトのRibbonの情報を取得
        /// </summary>
        /// <returns>デフォルトのRibbonの情報</returns>
        protected virtual CDtRibbonCustomizeRibbonInfo GetDefaultRibbonInfo()
        {
            // Loads through the virtual LoadDefaultRibbonInfo only once; callers receive the
            // shared cached object, so changing it alters what later resets see.
            if (this.m_defaultRibbonInfo == null)
            {
                this.m_defaultRibbonInfo = this.LoadDefaultRibbonInfo();
            }

            return this.m_defaultRibbonInfo;
        }

        /// <summary>
        /// コマンドが使用できるかを判断する処理
        /// </summary>
        /// <param name="parameter">RibbonTabCustomizeCommand実行のためのパラメータ</param>
        /// <returns>コマンドが使用できるか</returns>
        protected virtual bool CanRibbonTabCustomizeExecute(object parameter)
        {
            // Shares the same flag as CanQatCustomizeExecute.
            return this.CanShowCustomizeDialog;
        }

        /// <summary>
        /// Defaults to true; derived classes can set it to false to disable both the QAT and the
        /// ribbon-tab customize commands.
        /// </summary>
        protected bool CanShowCustomizeDialog { get; set; } = true;


        /// <summary>
        /// SwitchQATSizeCommandのExecuteの実装.
        /// </summary>
        /// <param name="parameter">HandleCommandが登録した際に発生するイベントの引数</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This variable has already disposed.")]
        protected virtual void SwitchQATSizeCommandExecute(object parameter)
        {
            // Walks from the menu item to its context menu's placement target and reads the owning
            // Ribbon. The size is then toggled on whatever CDtRibbonViewModelBase is the ribbon's
            // DataContext, while the save below goes through this instance's manager.
            RibbonMenuItem ribbonMenuItem = parameter as RibbonMenuItem;
            Ribbon ribbon = (ribbonMenuItem.Parent as ContextMenu).PlacementTarget.GetValue(RibbonControlService.RibbonProperty) as Ribbon;
            CDtRibbonViewModelBase viewModel = ribbon.DataContext as CDtRibbonViewModelBase;

            // Remembered so the size can be restored if saving fails.
            RibbonImageSize oldValue = viewModel.QuickAccessToolBarItemBottomImageSize;

            // Small becomes Large; every other value, including Large and Collapsed, becomes
            // Small.
            if (viewModel.QuickAccessToolBarItemBottomImageSize == RibbonImageSize.Small)
            {
                viewModel.QuickAccessToolBarItemBottomImageSize = RibbonImageSize.Large;
            }
            else
            {
                viewModel.QuickAccessToolBarItemBottomImageSize = RibbonImageSize.Small;
            }

            // The owner window is found by walking up the parents of the menu item.
            Window ownerWindow = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(ribbonMenuItem, typeof(Window)) as Window;

            try
            {
                this.QuickAccessToolBarManager.SaveToolBar(ownerWindow);
            }
            catch (CDtToolBarCustomizeException)
            {
                // Only a CDtToolBarCustomizeException restores the previous size; other exceptions
                // propagate with the new size kept.
                viewModel.QuickAccessToolBarItemBottomImageSize = oldValue;
            }
        }

        /// <summary>
        /// SwitchQATSizeCommandのCanExecuteの実装.
        /// </summary>
        /// <param name="parameter">HandleCommandが登録した際に発生するイベントの引数</param>
        /// <returns>コマンドが使用できるかを表すフラグ</returns>
        protected virtual bool CanSwitchQATSizeCommandExecute(object parameter)
        {
            // Starts enabled and is narrowed: it ends true only when the Ribbon is found, its
            // DataContext is a CDtRibbonViewModelBase, and that view model shows the QAT below the
            // ribbon.
            bool isCanSwitch = true;

            try
            {
                RibbonMenuItem ribbonMenuItem = parameter as RibbonMenuItem;
                ContextMenu contextMenu = ribbonMenuItem.Parent as ContextMenu;
                Ribbon ribbon = contextMenu.PlacementTarget.GetValue(RibbonControlService.RibbonProperty) as Ribbon;
                if (ribbon == null)
                {
                    isCanSwitch = false;
                }

                CDtRibbonViewModelBase viewModel = ribbon.DataContext as CDtRibbonViewModelBase;
                if (isCanSwitch)
                {
                    if (viewModel == null)
                    {
                        isCanSwitch = false;
                    }
                    else if (viewModel.ShowQuickAccessToolBarOnTop)
                    {
                        isCanSwitch = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while resolving the menu item, context menu, placement target or
                // ribbon yields false, so CanExecute never raises.
                isCanSwitch = false;
            }

            return isCanSwitch;
        }

        /// <summary>
        /// QATのサイズ切り替えのためのコマンド
        /// </summary>
        public ICommand QatSwitchSizeCommand
        {
            get
            {
                if (_qatSwitchSizeCommand == null)
                {
                    _qatSwitchSizeCommand = new CDtRelayCommand(SwitchQATSizeCommandExecute, CanSwitchQATSizeCommandExecute);
                }

                return _qatSwitchSizeCommand;
            }
        }
        #endregion

        /// <summary>
        /// Loads the user tab settings only when none are held yet. Later calls return the same
        /// object even if the file changed, until FinalizeRibbonTabCustomize, RecoverRibbontab or
        /// RestoreDefaultRibbonTab replaces it.
        /// </summary>
        protected Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog.CDtRibbonCustomizeRibbonInfo LoadCustomizeInfo()
        {
            if (this.UserTabCustomizeRibbonInfo == null)
            {
                this.UserTabCustomizeRibbonInfo = this.getCustomizeTabInfo();
            }

            return this.UserTabCustomizeRibbonInfo;
        }

        /// <summary>
        /// Clears exactly one selection flag and stops. A selected tab is cleared first. Otherwise
        /// the first selected group in tab order is cleared, and failing that the first selected
        /// control. For example, if both a tab and a control are marked, only the tab is cleared.
        /// </summary>
        private static void resetRibbonCustomizeInfoIsSelected(CDtRibbonCustomizeRibbonInfo i_rootInfo)
        {
            var selectedTab = i_rootInfo.Tabs.FirstOrDefault(x => x.IsSelected);
            if (selectedTab != null)
            {
                selectedTab.IsSelected = false;
            }
            else
            {
                foreach (var tabInfo in i_rootInfo.Tabs)
                {
                    var selectedGroup = tabInfo.Groups.FirstOrDefault(x => x.IsSelected);
                    if (selectedGroup != null)
                    {
                        selectedGroup.IsSelected = false;
                        return;
                    }
                    else
                    {
                        foreach (var groupInfo in tabInfo.Groups)
                        {
                            var selectedControl = groupInfo.Controls.FirstOrDefault(x => x.IsSelected);
                            if (selectedControl != null)
                            {
                                selectedControl.IsSelected = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the user tab settings. When the stored version differs from the helper's current
        /// version, it merges them with the defaults, stamps the current version, saves the tab
        /// list and the minimized flag, and then reads the file again so the returned object
        /// matches what was written.
        /// </summary>
        private CDtRibbonCustomizeRibbonInfo getCustomizeTabInfo()
        {
            CDtRibbonCustomizeRibbonInfo customizeRibbonInfo = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(getCustomizeTabInfo)));
                Window window = null;
                // The window of the first tab is passed so the helper can own a message box; with
                // no tabs null is passed.
                if (this.RibbonTabList.Count > 0)
                {
                    window = Window.GetWindow(this.RibbonTabList[0]);
                }

                customizeRibbonInfo = CDtRibbonViewModelHelper.GetCustomizeRibbonTabInfo(
                    this.UserRibbonSettingsPath, this.DefaultRibbonSettingsPath, window, this.MessageCaptionID, MessageIdNum.mg_com_0004);

                if (!CDtRibbonViewModelHelper.CurrentVersion.Equals(customizeRibbonInfo.Version))
                {
                    try
                    {
                        // The merge uses the defaults file, the available controls, the
                        // configurable modes and the modal and contextual tab ID lists, so those
                        // lists must be set before the first load.
                        customizeRibbonInfo = CDtRibbonViewModelHelper.ExecuteRibbonMerge(
                            customizeRibbonInfo, 
                            this.DefaultRibbonSettingsPath, 
                            this.AvailableRibbonControlDataDictionary, 
                            this.ConfigurableModeList, 
                            this.ModalTabIDList, 
                            this.ContextTabIDList);

                        customizeRibbonInfo.Version = CDtRibbonViewModelHelper.CurrentVersion;

                        CDtRibbonCustomizeXmlDocument.SaveUserCustomizeRibbonTabListXmlDocument(
                            this.UserRibbonSettingsPath, this.DefaultRibbonSettingsPath, customizeRibbonInfo);

                        CDtRibbonCustomizeXmlDocument.SaveIsMinimizedXmlDocument(
                            this.UserRibbonSettingsPath, this.DefaultRibbonSettingsPath, customizeRibbonInfo.IsMinimized, customizeRibbonInfo.Version);
                        
                        customizeRibbonInfo = CDtRibbonViewModelHelper.GetCustomizeRibbonTabInfo(
                            this.UserRibbonSettingsPath, this.DefaultRibbonSettingsPath, window, this.MessageCaptionID, MessageIdNum.mg_com_0004);
                    }
                    catch (ArgumentException ex)
                    {                        
                        CDtDefines.Logger.LogErrorException(ex);
                        // ArgumentException from the merge or the saves is wrapped with the user
                        // settings path and code 2; the outer catch logs it again before it
                        // leaves.
                        throw new CDtRibbonCustomizeException(ex.Message, ex, this.UserRibbonSettingsPath, "CUC", 2);
                    }
                    catch (CDtRibbonCustomizeException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        throw;
                    }
                }

                return customizeRibbonInfo;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(getCustomizeTabInfo)), "Return = {0}", customizeRibbonInfo);
            }
        }

        /// <summary>
        /// <para>[Remove info] If has been removed, remove the control infomation from user setting data.</para>
        /// <para>[除去情報] クラスから除去されている場合、当該のコントロール情報をユーザー設定データから除去する.</para>
        /// </summary>
        /// <param name="io_userTabCustomizeRibbonInfo">[io param] Ribbon tab customize infomation in user setting data.</param>
        /// <returns>Ribbon control customize infomation removed.</returns>
        protected IList<Dialog.CDtRibbonCustomizeControlInfo> RemoveDeletedControlInfo(CDtRibbonCustomizeRibbonInfo io_userTabCustomizeRibbonInfo)
        {
            // Passes false, so every control in ordinary tabs is checked regardless of its
            // IsCustomize flag.
            return this.RemoveDeletedControlInfo(io_userTabCustomizeRibbonInfo, false);
        }

        /// <summary>
        /// <para>[Remove info] If has been removed, remove the control infomation from user setting data.</para>
        /// <para>[除去情報] クラスから除去されている場合、当該のコントロール情報をユーザー設定データから除去する.</para>
        /// </summary>
        /// <param name="io_userTabCustomizeRibbonInfo">[io param] Ribbon tab customize infomation in user setting data.</param>
        /// <param name="i_isCustomizeOnly">[i param] 除去するコントロールがカスタマイズ可能であること</param>
        /// <returns>Ribbon control customize infomation removed.</returns>
        protected IList<Dialog.CDtRibbonCustomizeControlInfo> RemoveDeletedControlInfo(
            CDtRibbonCustomizeRibbonInfo io_userTabCustomizeRibbonInfo, bool i_isCustomizeOnly)
        {
            // Created before the try so the finally block can log the removal count even when
            // nothing is removed; a null input returns this empty list.
            List<Dialog.CDtRibbonCustomizeControlInfo> removedControls = new List<Dialog.CDtRibbonCustomizeControlInfo>();

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RemoveDeletedControlInfo)), "io_userTabCustomizeRibbonInfo:{0}, i_isCustomizeOnly:{1}", io_userTabCustomizeRibbonInfo, i_isCustomizeOnly);

                if (io_userTabCustomizeRibbonInfo != null && this.AvailableRibbonControlDataDictionary != null)
                {
                    // Only the keys are compared, so a control survives when its ID equals a
                    // dictionary key.
                    var allAvailableRibbonControlDataDictionary =
                        this.AvailableRibbonControlDataDictionary.Select(x => x.Key).ToList();
                    foreach (var tabInfo in io_userTabCustomizeRibbonInfo.Tabs)
                    {
                        foreach (var groupInfo in tabInfo.Groups)
                        {
                            // Removals are collected per group and applied after the loop, because
                            // removing from groupInfo.Controls while enumerating it would break
                            // the enumeration.
                            List<Dialog.CDtRibbonCustomizeControlInfo> removeControlList =
                                new List<Dialog.CDtRibbonCustomizeControlInfo>();
                            foreach (var controlInfo in groupInfo.Controls)
                            {
                                // Controls on modal and contextual tabs are never removed; with
                                // i_isCustomizeOnly true, only controls marked IsCustomize are
                                // candidates.
                                if ((!tabInfo.IsModal) && (!tabInfo.IsContextual))
                                {
                                    if ((!i_isCustomizeOnly) || (controlInfo.IsCustomize))
                                    {
                                        // For example, a group holding A, B and C where only A and
                                        // C are keys loses B, and B is also added to the returned
                                        // list.
                                        if (!allAvailableRibbonControlDataDictionary.Contains(controlInfo.ID))
                                        {
                                            removedControls.Add(controlInfo);
                                            removeControlList.Add(controlInfo);
                                        }
                                    }
                                }
                            }

                            foreach (var controlInfo in removeControlList)
                            {
                                groupInfo.Controls.Remove(controlInfo);
                                // Logs each removed control together with its parent group and
                                // tab.
                                CDtDefines.Logger.LogWarning("The controlInfo is removed from userTabCustomizeRibbonInfo. controlInfo:{0}, parentGroup:{1}, parentTab:{2}", controlInfo, controlInfo.ParentGroup, controlInfo.ParentGroup.ParentTab);
                            }
                        }
                    }
                }

                return removedControls;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RemoveDeletedControlInfo)), "removedControlsCount:{0}", removedControls.Count);
            }
        }

        /// <summary>
        /// Both convenience overloads route into the three-argument overload, which is empty in
        /// this base class; derived classes override that one to apply settings.
        /// </summary>
        protected virtual void ApplyCustomizeRibbonTab()
        {
            this.ApplyCustomizeRibbonTab(this.UserTabCustomizeRibbonInfo);
        }

        protected virtual void ApplyCustomizeRibbonTab(CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
        {
            this.ApplyCustomizeRibbonTab(i_ribbonInfo, null, null);
        }

        /// <summary>
        /// Uses the current user info with a given selection, the same path RecoverRibbontab takes.
        /// </summary>
        protected virtual void ApplyCustomizeRibbonTab(string i_selectedRibbonTabId, string i_selectedModeKey)
        {
            this.ApplyCustomizeRibbonTab(this.UserTabCustomizeRibbonInfo, i_selectedRibbonTabId, i_selectedModeKey);
        }

        /// <summary>
        /// This overload does not forward to the four-argument one, so a derived class overriding
        /// only one of them leaves the other empty.
        /// </summary>
        protected virtual void ApplyCustomizeRibbonTab(
            CDtRibbonCustomizeRibbonInfo i_ribbonInfo,
            string i_selectedRibbonTabId,
            string i_selectedModeKey)
        {
        }

        /// <summary>
        /// <para>[更新対象種別 Enum] Enum for defining.</para>
        /// <para>[更新対象種別 Enum] 更新対象種別の定義Enum.</para>
        /// </summary>
        public enum DtUpdateRibbonTabTarget
        {
            /// <summary>
            ///       <para>[Update selected] Update the selected tab.</para>
            ///       <para>[選択状態を更新] 選択状態であるタブを更新する.</para>
            /// </summary>
            SelectedRibbonTab = 0,

            /// <summary>
            ///     <para>[Update displayed ] Update tabs that are displayed.</para>
            ///     <para>[表示状態を更新] 表示状態であるタブを更新する.</para>
            /// </summary>
            DisplayRibbonTab = 1,

            /// <summary>
            ///      <para>[Update all] Update all tabs.</para>
            ///      <para>[全てのタブを更新] 全てのタブを更新する.</para>
            /// </summary>
            AllRibbonTab = 2,

            /// <summary>
            ///      <para>[Update none] Update no tab contents; only the order, selection and visibility are applied.</para>
            ///      <para>[更新なし] タブの内容は更新せず、順序・選択・表示状態だけを反映する.</para>
            /// </summary>
            None = 3
        }

        /// <summary>
        /// Called by FinalizeRibbonTabCustomize with DisplayRibbonTab. The base does nothing, so it
        /// is a hook for derived classes.
        /// </summary>
        protected virtual void ApplyCustomizeRibbonTab(
            CDtRibbonCustomizeRibbonInfo i_ribbonInfo,
            string i_selectedRibbonTabId,
            string i_selectedModeKey,
            DtUpdateRibbonTabTarget i_updateRibbonTabTarget)
        {
        }

        protected virtual void RestoreDefaultRibbonTab()
        {
            // Restores defaults without requesting a particular selected tab or mode.
            this.RestoreDefaultRibbonTab(null, null);
        }

        protected virtual void RestoreDefaultRibbonTab(string i_selectedRibbonTabId, string i_selectedModeKey)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RestoreDefaultRibbonTab)),
                    "i_selectedRibbonTabId: {0}, i_selectedModeKey:{1}",
                    i_selectedRibbonTabId,
                    i_selectedModeKey);

                // The user info becomes the cached default object itself and is then applied
                // through the three-argument overload. Afterwards EscapeUserData(true) hands the
                // user settings path to the helper with the delete flag set.
                this.UserTabCustomizeRibbonInfo = this.GetDefaultRibbonInfo();
                this.ApplyCustomizeRibbonTab(this.GetDefaultRibbonInfo(), i_selectedRibbonTabId, i_selectedModeKey);
                this.EscapeUserData(true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RestoreDefaultRibbonTab)));
            }
        }

        protected virtual void RestoreTargetDefaultRibbonTab(string i_targetRibbonTabId, string i_selectRibbonTabId, string i_selectModeKey)
        {
        }

        /// <summary>
        /// Returns true only when a tab with this exact ID exists in the user info and is not
        /// marked IsCustomize; an unknown ID returns false. UserTabCustomizeRibbonInfo must already
        /// be loaded, and duplicate IDs make SingleOrDefault throw.
        /// </summary>
        public bool IsDefaultRibbonTab(string i_targetRibbonTabId)
        {
            bool isDefaultRibbon = false;
            var userTab = this.UserTabCustomizeRibbonInfo.Tabs.SingleOrDefault(tab => tab.ID.Equals(i_targetRibbonTabId, StringComparison.Ordinal));
            if (userTab != null)
            {
                isDefaultRibbon = !userTab.IsCustomize;
            }

            return isDefaultRibbon;
        }

        /// <summary>
        /// Removes the first live tab whose view model ID matches ordinally and reports whether one
        /// was found. i_rootInfo is only checked for null and is not modified.
        /// </summary>
        protected bool RemoveRibbonTab(CDtRibbonCustomizeRibbonInfo i_rootInfo, string i_deletedRibbonTabId)
        {
            bool isRemoved = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RemoveRibbonTab)),
                    "i_rootInfo: {0}, i_deletedRibbonTabId:{1}",
                    i_rootInfo,
                    i_deletedRibbonTabId);

                if (i_rootInfo == null)
                {
                    throw new ArgumentNullException("i_rootInfo");
                }

                if (i_deletedRibbonTabId == null)
                {
                    throw new ArgumentNullException("i_deletedRibbonTabId");
                }

                if (this.RibbonTabList.Count > 0)
                {
                    for (int i = 0; i < this.RibbonTabList.Count; i++)
                    {
                        IDtRibbonTabViewModel ribbonTabViewModel = this.RibbonTabList[i].DataContext as IDtRibbonTabViewModel;
                        if (ribbonTabViewModel != null && ribbonTabViewModel.RibbonTabID.Equals(i_deletedRibbonTabId, StringComparison.Ordinal))
                        {
                            // Breaking right after RemoveAt avoids continuing with indices that
                            // shifted when the item was removed.
                            this.RibbonTabList.RemoveAt(i);
                            isRemoved = true;
                            break;
                        }
                    }
                }

                return isRemoved;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(RemoveRibbonTab)),
                        "isRemoved:{0}",
                        isRemoved);
            }
        }

        protected void EscapeUserData(bool i_deleteOriginalData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(EscapeUserData)),
                    "i_deleteOriginalData: {0}",
                    i_deleteOriginalData);

                // Delegates with the user settings path, so the flag's effect is decided entirely
                // by the helper.
                CDtRibbonViewModelHelper.EscapeUserData(i_deleteOriginalData, this.UserRibbonSettingsPath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(EscapeUserData)));
            }
        }

        /// <summary>
        /// <para>BLTB CLeanup用 </para>
        /// <para>ユーザカスタマイズとディフォルトの設定データのKeyTipを統一させる.</para>
        /// </summary>
        /// <param name="i_ribbonTab">設定変更用のRibbonタブ情報</param>
        /// <param name="i_tabInfo">ユーザカスタマイズ情報</param>
        protected virtual void UpdateKeyTip(RibbonTab i_ribbonTab, Dialog.CDtRibbonCustomizeTabInfo i_tabInfo)
        {
        }

        protected virtual CDtRibbonCustomizeRibbonInfo LoadDefaultRibbonInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(LoadDefaultRibbonInfo)));
                // Reads the defaults file with the second argument false, then fills labels from
                // the live tabs and images from the available controls, the same completion done
                // for the dialog's copy of user info.
                Dialog.CDtRibbonCustomizeRibbonInfo defaultRibbonInfo = Dialog.CDtRibbonCustomizeXmlDocument.LoadRibbonCustomizeRibbonInfo(this.DefaultRibbonSettingsPath, false);
                CDtRibbonViewModelHelper.LabelCompletion(this.RibbonTabList, this.AvailableRibbonControlDataDictionary, defaultRibbonInfo);
                CDtRibbonViewModelHelper.ImageSourceCompletion(this.AvailableRibbonControlDataDictionary, defaultRibbonInfo);
                return defaultRibbonInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(LoadDefaultRibbonInfo)));
            }
        }

        /// <summary>
        /// CDtRibbonViewModelのToString()のオーバーライド.
        /// </summary>
        /// <returns>CDtRibbonViewModelの文字列</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)", Justification = "Unless especially targeted, program is processed by CurrentCulture in accordance with the operating environment.")]
        public override string ToString()
        {
            // Formats with the current culture and prefixes the base class string with "Base: ".
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
    }
}
