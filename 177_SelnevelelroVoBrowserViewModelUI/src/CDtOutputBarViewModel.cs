/*
 * Drives the document browser's output bar. It turns the owner's output icons into ribbon
 * application-menu entries and builds a right-click context menu. It maps each icon's shortcut key
 * to a KeyBinding on the owner window and exposes commands that forward to the owner's
 * CommandPublisher. The constructor subscribes to the status's OutputIcons and WorkIcons
 * collections and to its property changes. Collection notifications flow through
 * iconCollectionChangedCore, which keeps m_outputBarKeyBindingDictionary and the window's
 * InputBindings in step, while an OutputContextList change rebuilds ContextMenu. Commands are
 * created lazily; some set IsEnabled false while they run and restore it, and the icon's earlier
 * selection, in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    ///     DocumentBrowserの出力バーのViewModelクラス
    /// </summary>
    public class CDtOutputBarViewModel : CDtUIViewModelBase
    {
        /// <summary>
        ///     アプリケーションメニューの表示項目
        /// </summary>
        private ObservableCollection<RibbonApplicationMenuItem> _outputBarSetting;

        /// <summary>
        ///     キーバインドで登録されている項目
        /// </summary>
        private readonly IDictionary<CDtOutputIconViewModel, KeyBinding> m_outputBarKeyBindingDictionary;

        /// <summary>
        ///     出力バーアイコン表示形式
        /// </summary>
        private DtOutputDisplayType m_outputDisplayType;

        /// <summary>
        ///     出力バー機能使用可否
        /// </summary>
        private bool m_isEnabled = true;

        /// <summary>
        ///     出力バーコンテキストメニュー
        /// </summary>
        private ContextMenu m_contextMenu;

        /// <summary>
        /// Each command field below is filled on the first read of its public property, and that
        /// same instance is returned on every later read.
        /// </summary>
        private ICommand m_outputIconExecuteCommand;

        private ICommand m_outputIconAddCommand;

        private ICommand m_outputIconPluralAddCommand;

        private ICommand m_outputIconEditCommand;

        private ICommand m_outputIconColorEditCommand;

        private ICommand m_outputIconRemoveCommand;

        private ICommand m_outputIconShowRemoteUICommand;

        private ICommand m_outputIconOpenFolderCommand;

        private ICommand m_outputIconDropSortPrintCommand;

        private ICommand m_outputIconDropCancelCommand;
        
        private ICommand m_outputIconsLargeCommand;

        private ICommand m_outputIconsSmallCommand;

        private ICommand m_outputBarShowHideCommand;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">DocumentBrowserのViewModel</param>
        public CDtOutputBarViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // The owner is dereferenced below to subscribe to its status, so a null owner is
            // rejected here with an ArgumentNullException.
            if (null == i_ownerViewModel)
            {
                throw new ArgumentNullException("i_ownerViewModel", "Argument i_ownerViewModel is null.");
            }

            // Maps each hooked icon view model that has a shortcut key to the KeyBinding placed in
            // the owner window's InputBindings, so that binding can be found and removed later;
            // icons without a shortcut key never get an entry.
            m_outputBarKeyBindingDictionary = new Dictionary<CDtOutputIconViewModel, KeyBinding>();
            // Both icon collections route into iconCollectionChangedCore. Only icons that arrive
            // through later Add notifications get hooked, because items already present when the
            // constructor runs are not walked here.
            i_ownerViewModel.Status.OutputIcons.CollectionChanged += outputIconsCollectionChanged;
            i_ownerViewModel.Status.WorkIcons.CollectionChanged += workIconsCollectionChanged;
            // Watched for OutputContextList, the only trigger that builds ContextMenu; until it
            // fires, ContextMenu stays null.
            i_ownerViewModel.Status.PropertyChanged += commonStatusPropertyChanged;
        }

        /// <summary>
        ///     出力バー設置内容
        /// </summary>
        public ObservableCollection<RibbonApplicationMenuItem> OutputBarSetting
        {
            // Rebuilds the whole list on every read: the same collection instance is cleared and
            // refilled from OwnerViewModel.Status.OutputIcons. A binding that re-reads after an
            // OutputBarSetting notification therefore sees fresh items, and the menu items from
            // earlier reads are discarded.
            get
            {
                if (null == _outputBarSetting)
                {
                    _outputBarSetting = new ObservableCollection<RibbonApplicationMenuItem>();
                }
                _outputBarSetting.Clear();

                foreach (CDtOutputIconViewModel iconVM in OwnerViewModel.Status.OutputIcons)
                {
                    RibbonApplicationMenuItem appMenuItem = new RibbonApplicationMenuItem();
                    if (!string.IsNullOrEmpty(iconVM.BaseIconInfo.DisplayName))
                    {
						// WPF treats a single underscore in a header as an access-key marker, so
						// each one is doubled to show it literally; for example a display name
						// "Scan_A" becomes "Scan__A" and displays as "Scan_A".
						appMenuItem.Header = iconVM.BaseIconInfo.DisplayName.Replace("_", "__");
                    }
                    else
                    {
                        appMenuItem.Header = string.Empty;
                    }
                    // Each icon's submenu comes from that icon's own IconContextList, and every
                    // entry's CommandParameter points back at this icon.
                    appMenuItem.ItemsSource = createOutputSubMenu(iconVM);
                    appMenuItem.HorizontalContentAlignment = HorizontalAlignment.Left;
                    appMenuItem.VerticalContentAlignment = VerticalAlignment.Center;
                    _outputBarSetting.Add(appMenuItem);
                }

                return _outputBarSetting;
            }
        }

        /// <summary>
        ///     出力バー設置使用可能フラグ
        /// </summary>
        public bool OutputBarSettingEnabled
        {
            // Reads the cached collection without rebuilding it, so this is false until
            // OutputBarSetting has been read at least once, and afterwards reflects the item count
            // from the most recent read.
            get { return _outputBarSetting != null && _outputBarSetting.Count > 0; }
        }

        /// <summary>
        ///     出力アイコンに対応する機能メニューを作成する
        /// </summary>
        /// <param name="i_iconVM">対象の出力アイコンViewModel</param>
        /// <returns>コンテキストメニュー</returns>
        private Collection<Control> createOutputSubMenu(CDtOutputIconViewModel i_iconVM)
        {
            // One control per IconContextList entry, in list order; an empty list gives an empty
            // submenu.
            Collection<Control> submenus = new Collection<Control>();

            foreach (CDtIconContextInfo rcInfo in i_iconVM.IconContextList)
            {
                // The two-argument overload returns either a separator or a menu item; the
                // alignment settings are applied to both alike.
                Control ctrl = createOutputSubMenu(rcInfo, i_iconVM);
                ctrl.HorizontalContentAlignment = HorizontalAlignment.Left;
                ctrl.VerticalContentAlignment = VerticalAlignment.Center;
                submenus.Add(ctrl);
            }

            return submenus;
        }

        /// <summary>
        ///     出力アイコンに対応する機能メニューを作成する
        /// </summary>
        /// <param name="i_menuInfo">機能情報</param>
        /// <param name="i_iconVM">出力アイコンViewModel</param>
        /// <returns>機能メニュー</returns>
        private Control createOutputSubMenu(CDtIconContextInfo i_menuInfo, CDtOutputIconViewModel i_iconVM)
        {
            // Separator entries become a RibbonSeparator with no command or parameter; their
            // CommandId is not consulted.
            if (i_menuInfo.IsSeparator)
            {
                return new RibbonSeparator();
            }

            // Headers come from application resources through TryFindResource, which yields null
            // when the key is absent, leaving the header blank. A CommandId outside the five
            // handled here gives an item with no header and no command, though it still receives
            // the icon as its parameter.
            RibbonApplicationMenuItem result = new RibbonApplicationMenuItem();
            if (i_menuInfo.CommandId == DtCommandId.OutputIconEdit)
            {
                result.Header = Application.Current.TryFindResource("GL_RAM_0000_1018");
                result.Command = OutputIconEditCommand;
            }
            else if (i_menuInfo.CommandId == DtCommandId.OutputIconRemove)
            {
                result.Header = Application.Current.TryFindResource("GL_RAM_0000_1019");
                result.Command = OutputIconRemoveCommand;
            }
            else if (i_menuInfo.CommandId == DtCommandId.OutputIconShowRemoteUI)
            {
                result.Header = Application.Current.TryFindResource("GL_RAM_0000_1020");
                result.Command = OutputIconShowRemoteUICommand;
            }
            else if (i_menuInfo.CommandId == DtCommandId.OutputIconOpenFolder)
            {
                result.Header = Application.Current.TryFindResource("GL_RAM_0000_1021");
                result.Command = OutputIconOpenFolderCommand;
            }
            else if (i_menuInfo.CommandId == DtCommandId.OutputIconColorEdit)
            {
                result.Header = Application.Current.TryFindResource("GL_RAM_0000_1048");
                result.Command = OutputIconColorEditCommand;
            }

            // All five icon commands expect the icon view model as parameter; their can-execute
            // handlers return false for null.
            result.CommandParameter = i_iconVM;
            return result;
        }

        /// <summary>
        ///     ワークアイコンコレクション変更時のイベント
        /// </summary>
        /// <param name="sender">変更対象</param>
        /// <param name="e">変更情報</param>
        private void workIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Work icons get only the handler and shortcut maintenance; unlike output icons, they
            // raise no menu notifications.
            iconCollectionChangedCore(e);
        }

        /// <summary>
        ///     出力アイコンコレクション変更時のイベント
        /// </summary>
        /// <param name="sender">変更対象</param>
        /// <param name="e">変更情報</param>
        private void outputIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Views bound to OutputBarSetting re-read its getter, which rebuilds the menu list
            // from the current icons; the Enabled flag is raised so its value is read again as
            // well.
            NotifyPropertyChanged("OutputBarSetting");
            NotifyPropertyChanged("OutputBarSettingEnabled");
            // プリンタ機能メニューの更新
            NotifyPropertyChanged("OutputBarSettingMenuItem");
            NotifyPropertyChanged("OutputBarSettingMenuItemEnabled");
            iconCollectionChangedCore(e);
        }

        /// <summary>
        ///     アイコンコレクション変更時の共通処理
        /// </summary>
        /// <param name="e">アイコン情報</param>
        // ReSharper disable once CyclomaticComplexity
        private void iconCollectionChangedCore(NotifyCollectionChangedEventArgs e)
        {
            // コレクションに変更があったらイベントハンドラを付け替える
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Items that are not CDtOutputIconViewModel are skipped. Each new icon gets
                // iconPropertyChanged, so a later BaseIconInfo change can rebind its shortcut key.
                foreach (var newItem in e.NewItems)
                {
                    CDtOutputIconViewModel viewModel = newItem as CDtOutputIconViewModel;
                    if (viewModel == null) continue;

                    viewModel.PropertyChanged += iconPropertyChanged;
                    // ショートカットキー対応
                    if (viewModel.BaseIconInfo.ShortcutKey != null)
                    {
                        // The KeyBinding fires OutputIconExecuteCommand with the icon as
                        // parameter, and is stored so that Remove, Reset and BaseIconInfo changes
                        // can take it off the window. Dictionary.Add throws ArgumentException if
                        // an icon still mapped arrives again, for instance in both collections.
                        KeyBinding binding = new KeyBinding(OutputIconExecuteCommand, viewModel.BaseIconInfo.ShortcutKey);
                        binding.CommandParameter = viewModel;
                        OwnerViewModel.OwnerWindow.InputBindings.Add(binding);
                        m_outputBarKeyBindingDictionary.Add(viewModel, binding);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Replace and Move actions match none of the three branches and leave handlers and
                // bindings untouched.
                foreach (var oldIem in e.OldItems)
                {
                    CDtOutputIconViewModel viewModel = oldIem as CDtOutputIconViewModel;
                    if (viewModel == null) continue;

                    // OutputBarの場合ワークICONを削除するとOutputBarTwinも削除される
                    (OwnerViewModel as CDtMainWindowViewModel).RibbonViewModel.DeleteRibbonControl(viewModel.Id);
                    // Unsubscribing stops this view model from reacting to later property changes
                    // on the removed icon.
                    viewModel.PropertyChanged -= iconPropertyChanged;

                    // Only icons that had a shortcut key have an entry; the window binding and the
                    // dictionary entry are dropped together so the two stay in step.
                    if (m_outputBarKeyBindingDictionary.ContainsKey(viewModel))
                    {
                        KeyBinding outputIconKeyBinding = m_outputBarKeyBindingDictionary[viewModel];
                        //ショートカットキーを削除
                        OwnerViewModel.OwnerWindow.InputBindings.Remove(outputIconKeyBinding);
                        m_outputBarKeyBindingDictionary.Remove(viewModel);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset gives no OldItems, so the dictionary is the only record of what was
                // hooked. Icons without a shortcut key are not in it, and icons still held by
                // either collection are skipped when unhooking.
                foreach (CDtOutputIconViewModel viewModel in m_outputBarKeyBindingDictionary.Keys.ToList())
                {
                    if (OwnerViewModel.Status.OutputIcons.Contains(viewModel) || OwnerViewModel.Status.WorkIcons.Contains(viewModel)) continue;

                    viewModel.PropertyChanged -= iconPropertyChanged;
                    if (m_outputBarKeyBindingDictionary.ContainsKey(viewModel))
                    {
                        KeyBinding outputIconKeyBinding = m_outputBarKeyBindingDictionary[viewModel];
                        //ショートカットキーを削除
                        OwnerViewModel.OwnerWindow.InputBindings.Remove(outputIconKeyBinding);
                        m_outputBarKeyBindingDictionary.Remove(viewModel);
                    }
                }
                // The loop enumerates a copy of the Keys, because removing entries while
                // enumerating the Keys themselves would throw InvalidOperationException.
            }
        }

        /// <summary>
        ///     アイコンViewModelのプロパティ変更イベント
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">変更情報</param>
        private void iconPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // sender is the icon that raised the event; only a BaseIconInfo change is handled,
            // since it can carry a new ShortcutKey and display name.
            CDtOutputIconViewModel iconViewModel = sender as CDtOutputIconViewModel;
            if (e.PropertyName == "BaseIconInfo")
            {
                // The old binding is removed first so the dictionary can take a fresh entry for
                // the same key; adding without this would throw on the duplicate key.
                if (null != iconViewModel && m_outputBarKeyBindingDictionary.ContainsKey(iconViewModel))
                {
                    KeyBinding binding = m_outputBarKeyBindingDictionary[iconViewModel];
                    //ショートカットキーを削除
                    OwnerViewModel.OwnerWindow.InputBindings.Remove(binding);
                    m_outputBarKeyBindingDictionary.Remove(iconViewModel);
                }
                // A new binding is made only when the replacement info has a shortcut key, so
                // clearing the key leaves the icon with no binding and no dictionary entry.
                if (null != iconViewModel && iconViewModel.BaseIconInfo.ShortcutKey != null)
                {
                    KeyBinding binding = new KeyBinding(OutputIconExecuteCommand, iconViewModel.BaseIconInfo.ShortcutKey);
                    binding.CommandParameter = iconViewModel;
                    OwnerViewModel.OwnerWindow.InputBindings.Add(binding);
                    m_outputBarKeyBindingDictionary.Add(iconViewModel, binding);
                }

                if (null != iconViewModel)
                {
                    //アイコンの表示名更新
                    CDtMainWindowViewModel mwViewModel = OwnerViewModel as CDtMainWindowViewModel;
                    // Refreshes only the ribbon control whose Id matches this icon, and is skipped
                    // when the owner is not a CDtMainWindowViewModel.
                    if (mwViewModel != null) mwViewModel.RibbonViewModel.UpdateRibbonControls(new Collection<string> { iconViewModel.Id });
                }

                // Rebuilds the application-menu entries so a changed display name shows there too;
                // it is raised even when sender was not an icon view model.
                NotifyPropertyChanged("OutputBarSetting");
            }
        }

        /// <summary>
        ///     出力バーアイコン表示形式
        /// </summary>
        public DtOutputDisplayType DisplayType
        {
            get { return m_outputDisplayType; }

            set
            {
                // Notification is raised only on an actual change; the IsChecked multi-bindings of
                // the display-type menu items read this property.
                if (value != m_outputDisplayType)
                {
                    m_outputDisplayType = value;
                    NotifyPropertyChanged("DisplayType");
                }
            }
        }

        /// <summary>
        ///     出力バー機能使用可否
        /// </summary>
        public bool IsEnabled
        {
            get { return m_isEnabled; }

            set
            {
                // Unlike DisplayType, this notifies on every assignment, including an assignment
                // of the same value. The execute paths set it false before a command and true
                // afterwards.
                m_isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        ///     出力バーコンテキストメニュー
        /// </summary>
        public ContextMenu ContextMenu
        {
            get { return m_contextMenu; }

            set
            {
                // Each OutputContextList change assigns a freshly built ContextMenu here,
                // replacing the previous instance whole.
                m_contextMenu = value;
                NotifyPropertyChanged("ContextMenu");
            }
        }

        /// <summary>
        ///     共通ステータスViewModelプロパティ変更イベント
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">変更情報</param>
        private void commonStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other status property names are ignored.
            if (e.PropertyName == "OutputContextList")
            {
                setContextMenu();
            }
        }

        /// <summary>
        ///     コンテキストメニュー登録処理
        /// </summary>
        private void setContextMenu()
        {
            // A new menu is built each time rather than edited in place, so items from an earlier
            // OutputContextList never remain.
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.VerticalContentAlignment = VerticalAlignment.Top;

            foreach (CDtIconContextInfo menuInfo in OwnerViewModel.Status.OutputContextList)
            {
                // Entries with a GroupKey are nested under a group item created on first use, so
                // groups appear where their first entry appears; entries without one go at the top
                // level in list order. Example: A(group G), B(no group), C(group G) gives G[A, C]
                // followed by B.
                if (!string.IsNullOrEmpty(menuInfo.GroupKey))
                {
                    MenuItem groupMenuItem = getGroupMenuItem(menuInfo, contextMenu);
                    MenuItem menuItem = createMenuItem(menuInfo);

                    if (groupMenuItem != null && menuItem != null)
                    {
                        groupMenuItem.Items.Add(menuItem as MenuItem);
                    }
                }
                else
                {
                    MenuItem menuItem = createMenuItem(menuInfo);
                    if (menuItem != null)
                    {
                        contextMenu.Items.Add(menuItem as MenuItem);
                    }
                }
            }

            // The display-type submenu is always appended last, after every context-list entry.
            createDisplayTypeMenuItem(contextMenu);
            // The as-cast leaves Style null when the resource is missing or is not a Style.
            contextMenu.Style = Application.Current.TryFindResource("MenuStyle_ContextMenu") as Style;
            ContextMenu = contextMenu;
        }

        /// <summary>
        ///     コンテキストメニューにグループメニューのポインタを取得する
        ///     (存在しなければ新規登録)
        /// </summary>
        /// <param name="i_contextInfo">機能情報</param>
        /// <param name="io_contextMenu">コンテキストメニューデータ</param>
        /// <returns>グループメニューのポインタ</returns>
        private static MenuItem getGroupMenuItem(CDtIconContextInfo i_contextInfo, ContextMenu io_contextMenu)
        {
            // Groups are matched by resolved header text, not by key, so two GroupKeys that
            // resolve to the same string share one group item.
            string groupHeader = Application.Current.TryFindResource(i_contextInfo.GroupKey) as string;

            foreach (object item in io_contextMenu.Items)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem != null)
                {
                    // Only MenuItem children are compared; other item types are passed over.
                    if (menuItem.Header.Equals(groupHeader))
                    {
                        return menuItem;
                    }
                }
            }

            // なかったら作成する
            return createGroupMenuItem(i_contextInfo, io_contextMenu);
        }

        /// <summary>
        ///     グループメニューを作成する
        /// </summary>
        /// <param name="i_contextInfo">機能情報</param>
        /// <param name="io_contextMenu">コンテキストメニューデータ</param>
        /// <returns>作成したグループメニュー</returns>
        private static MenuItem createGroupMenuItem(CDtIconContextInfo i_contextInfo, ContextMenu io_contextMenu)
        {
            // The new group is added to the menu at once, so a later entry with the same GroupKey
            // finds it in getGroupMenuItem's scan.
            MenuItem result = new MenuItem();
            result.Header = Application.Current.TryFindResource(i_contextInfo.GroupKey);
            io_contextMenu.Items.Add(result);
            return result;
        }

        /// <summary>
        ///     メニューアイテムを作成する
        /// </summary>
        /// <param name="i_contextInfo">メニューアイテム情報</param>
        /// <returns>作成したメニューアイテム</returns>
        private MenuItem createMenuItem(CDtIconContextInfo i_contextInfo)
        {
            // Header text comes from the entry's Key resource. Commands are attached only for
            // OutputIconAdd and OutputIconPluralAdd, so other ids give an item with a header but
            // no command.
            MenuItem menuItem = new MenuItem();
            menuItem.Header = Application.Current.TryFindResource(i_contextInfo.Key);

            if (i_contextInfo.CommandId == DtCommandId.OutputIconAdd)
            {
                menuItem.Command = OutputIconAddCommand;
            }
            else if (i_contextInfo.CommandId == DtCommandId.OutputIconPluralAdd)
            {
                menuItem.Command = OutputIconPluralAddCommand;
            }
            // The add commands receive FunctionName as their parameter, matching the string casts
            // in their handlers.
            menuItem.CommandParameter = i_contextInfo.FunctionName;

            return menuItem;
        }
        
        /// <summary>
        /// 表示形式切換メニューを設定します
        /// </summary>
        /// <param name="io_contextMenu">メニュー情報</param>
        private void createDisplayTypeMenuItem(ContextMenu io_contextMenu)
        {
            // Builds one submenu holding a Large item and a Small item; both follow the same
            // pattern of command, self-bound parameter and multi-bound check state.
            MenuItem modeItem = new MenuItem();
            modeItem.Header = Application.Current.TryFindResource("GL_BSR_0002_1256");

            MenuItem largeMenu = new MenuItem();
            largeMenu.Header = Application.Current.TryFindResource("GL_BSR_0002_1257");
            largeMenu.Command = OutputIconsLargeCommand;
            // CommandParameter is bound to the item's own IsChecked, so the command receives the
            // check state the item shows when clicked. executeOutputIconLarge treats true as a
            // request to toggle the bar's visibility, and false as a request to switch to Large
            // and show the bar.
            var menuBindingLarge = new Binding("IsChecked");
            menuBindingLarge.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
            largeMenu.SetBinding(MenuItem.CommandParameterProperty, menuBindingLarge);
            setIsCheckedProperty(largeMenu, DtOutputDisplayType.Large);

            modeItem.Items.Add(largeMenu);

            var smallMenu = new MenuItem();
            smallMenu.Header = Application.Current.TryFindResource("GL_BSR_0002_1258");
            smallMenu.Command = OutputIconsSmallCommand;
            var menuBindingSmall = new Binding("IsChecked");
            menuBindingSmall.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
            smallMenu.SetBinding(MenuItem.CommandParameterProperty, menuBindingSmall);
            setIsCheckedProperty(smallMenu, DtOutputDisplayType.Small);

            modeItem.Items.Add(smallMenu);
            io_contextMenu.Items.Add(modeItem);
        }

        /// <summary>
        /// チェックボックスのバインディング定義
        /// </summary>
        /// <param name="i_menuItem">バインディングするメニュー項目</param>
        /// <param name="i_displayType">用途識別用の値</param>
        private void setIsCheckedProperty(MenuItem i_menuItem, DtOutputDisplayType i_displayType)
        {
            // IsChecked is computed from two sources, this view model's DisplayType and the
            // owner's OutputBarVisibility, so it updates when either changes. The converter
            // receives both values in that order, with the item's display type as its parameter.
            MultiBinding isCheckedBinding = new MultiBinding();

            var binding1 = new Binding("DisplayType");
            binding1.Source = this;

            var binding2 = new Binding("OutputBarVisibility");
            binding2.Source = OwnerViewModel;


            isCheckedBinding.ConverterParameter = i_displayType;
            isCheckedBinding.Bindings.Add(binding1);
            isCheckedBinding.Bindings.Add(binding2);

            isCheckedBinding.Converter = new CDtOutputDisplayTypeIsCheckedConverter();
            // OneWay keeps the check state derived only; a click changes DisplayType or visibility
            // only through the command, never by writing back through this binding.
            isCheckedBinding.Mode = BindingMode.OneWay;

            i_menuItem.SetBinding(MenuItem.IsCheckedProperty, isCheckedBinding);
        }

        /// <summary>
        ///     出力バードラッグ処理Viewモデル
        /// </summary>
        public IDtDragSource DragSource
        {
            // A new object is created on every read, each built from the owner view model;
            // DropTarget below works the same way.
            get { return new CDtOutputDragSource(OwnerViewModel); }
        }

        /// <summary>
        ///     出力バードロップ処理Viewモデル
        /// </summary>
        public IDtDropTarget DropTarget
        {
            get { return new CDtOutputDropTarget(OwnerViewModel); } 
        }
       
        /// <summary>
        ///     出力アイコンコマンド
        /// </summary>
        public ICommand OutputIconExecuteCommand
        {
            get
            {
                if (m_outputIconExecuteCommand == null)
                {
                    // The KeyBindings added for shortcut keys all share this one command instance.
                    m_outputIconExecuteCommand = new CDtRelayCommand(executeOutputIcon, canExecuteOutputIcon);
                }

                return m_outputIconExecuteCommand;
            }
        }

        /// <summary>
        /// A parameter that is not an icon passes the null check but becomes null after the cast,
        /// and that null is what the publisher is asked about.
        /// </summary>
        private bool canExecuteOutputIcon(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconExecute, target);
        }

        private void executeOutputIcon(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;
            if (target == null)
            {
                return;
            }


            // These defaults hold if reading IsSelected or running the publisher throws; the
            // finally block still re-enables the bar either way.
            bool beforeIsSelected = false;
            bool isCommandDone = false;
            try
            {
                beforeIsSelected = target.IsSelected;
                // Here the bar is always disabled for the whole run, unlike the shared helpers,
                // which disable it only when the entry's DisableAtExecuting is set.
                IsEnabled = false;
                isCommandDone = OwnerViewModel.CommandPublisher.Execute(DtCommandId.OutputIconExecute, target);
            }
            finally
            {
                IsEnabled = true;
                // IsSelectedCancel takes priority: when set during execution, it is cleared and
                // the selection is left as the command made it. Otherwise, after a successful run
                // the selection is put back to the value read before; when Execute returned false
                // or threw, the selection is left alone.
                if (target.IsSelectedCancel)
                {
                    target.IsSelectedCancel = false;
                }
                else if (isCommandDone)
                {
                    target.IsSelected = beforeIsSelected;
                }
            }
        }

        /// <summary>
        ///     出力アイコン追加コマンド
        /// </summary>
        public ICommand OutputIconAddCommand
        {
            get
            {
                if (m_outputIconAddCommand == null)
                {
                    m_outputIconAddCommand = new CDtRelayCommand(executeOutputIconAdd, canExecuteOutputIconAdd);
                }

                return m_outputIconAddCommand;
            }
        }

        /// <summary>
        /// The add handlers take the FunctionName string from the context menu rather than an icon;
        /// a non-string parameter becomes null after the as-cast.
        /// </summary>
        private bool canExecuteOutputIconAdd(object param)
        {
            if (param == null)
            {
                return false;
            }

            string iconAddInfo = param as string;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconAdd, iconAddInfo);
        }

        /// <summary>
        /// Runs the add directly, without toggling IsEnabled or touching any selection.
        /// </summary>
        private void executeOutputIconAdd(object param)
        {
            if (param == null)
            {
                return;
            }

            string iconAddInfo = param as string;

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.OutputIconAdd, iconAddInfo);
        }

        /// <summary>
        /// 出力アイコン複数追加コマンド
        /// </summary>
        public ICommand OutputIconPluralAddCommand
        {
            get
            {
                if (m_outputIconPluralAddCommand == null)
                {
                    m_outputIconPluralAddCommand = new CDtRelayCommand(executeOutputIconPluralAdd, canExecuteOutputIconPluralAdd);
                }

                return m_outputIconPluralAddCommand;
            }
        }

        /// <summary>
        /// Same as the single add, under DtCommandId.OutputIconPluralAdd.
        /// </summary>
        private bool canExecuteOutputIconPluralAdd(object param)
        {
            if (param == null)
            {
                return false;
            }

            string iconAddInfo = param as string;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconPluralAdd, iconAddInfo);
        }

        private void executeOutputIconPluralAdd(object param)
        {
            if (param == null)
            {
                return;
            }

            string iconAddInfo = param as string;

            OwnerViewModel.CommandPublisher.Execute(DtCommandId.OutputIconPluralAdd, iconAddInfo);
        }

        /// <summary>
        ///     出力アイコン編集コマンド
        /// </summary>
        public ICommand OutputIconEditCommand
        {
            get
            {
                if (m_outputIconEditCommand == null)
                {
                    m_outputIconEditCommand = new CDtRelayCommand(executeOutputIconEdit, canExecuteOutputIconEdit);
                }

                return m_outputIconEditCommand;
            }
        }

        /// <summary>
        /// Edit, color edit, remove, remote UI and open folder share one pattern: can-execute
        /// rejects null and asks the publisher, and execute hands the icon to the icon overload of
        /// executeWithCheckDisableAtExecuting.
        /// </summary>
        private bool canExecuteOutputIconEdit(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconEdit, target);
        }

        private void executeOutputIconEdit(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            // Whether the bar is disabled during the run depends on this command's entry in the
            // icon's IconContextList.
            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconEdit, target);
        }

        /// <summary>
        ///     出力アイコン色編集コマンド
        /// </summary>
        public ICommand OutputIconColorEditCommand
        {
            get
            {
                if (m_outputIconColorEditCommand == null)
                {
                    m_outputIconColorEditCommand = new CDtRelayCommand(executeOutputIconColorEdit, canExecuteOutputIconColorEdit);
                }

                return m_outputIconColorEditCommand;
            }
        }

        private bool canExecuteOutputIconColorEdit(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconColorEdit, target);
        }

        private void executeOutputIconColorEdit(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconColorEdit, target);
        }

        /// <summary>
        ///     出力アイコン削除コマンド
        /// </summary>
        public ICommand OutputIconRemoveCommand
        {
            get
            {
                if (m_outputIconRemoveCommand == null)
                {
                    m_outputIconRemoveCommand = new CDtRelayCommand(executeOutputIconRemove, canExecuteOutputIconRemove);
                }

                return m_outputIconRemoveCommand;
            }
        }

        private bool canExecuteOutputIconRemove(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconRemove, target);
        }

        private void executeOutputIconRemove(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconRemove, target);
        }

        /// <summary>
        ///     出力アイコンリモートUI表示コマンド
        /// </summary>
        public ICommand OutputIconShowRemoteUICommand
        {
            get
            {
                if (m_outputIconShowRemoteUICommand == null)
                {
                    m_outputIconShowRemoteUICommand = new CDtRelayCommand(executeOutputIconShowRemoteUI, canExecuteOutputIconShowRemoteUI);
                }

                return m_outputIconShowRemoteUICommand;
            }
        }

        private bool canExecuteOutputIconShowRemoteUI(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconShowRemoteUI, target);
        }

        private void executeOutputIconShowRemoteUI(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconShowRemoteUI, target);
        }

        /// <summary>
        ///     出力アイコンフォルダオープンコマンド
        /// </summary>
        public ICommand OutputIconOpenFolderCommand
        {
            get
            {
                if (m_outputIconOpenFolderCommand == null)
                {
                    m_outputIconOpenFolderCommand = new CDtRelayCommand(executeOutputIconOpenFolder, canExecuteOutputIconOpenFolder);
                }

                return m_outputIconOpenFolderCommand;
            }
        }

        private bool canExecuteOutputIconOpenFolder(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconOpenFolder, target);
        }

        private void executeOutputIconOpenFolder(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtOutputIconViewModel target = param as CDtOutputIconViewModel;

            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconOpenFolder, target);
        }

        /// <summary>
        ///     出力アイコンドロップソート/プリントコマンド
        /// </summary>
        public ICommand OutputIconDropSortPrintCommand
        {
            get
            {
                if (m_outputIconDropSortPrintCommand == null)
                {
                    m_outputIconDropSortPrintCommand = new CDtRelayCommand(executeOutputIconDropSortPrint, canExecuteOutputIconDropSortPrint);
                }

                return m_outputIconDropSortPrintCommand;
            }
        }

        /// <summary>
        /// The drop commands take CDtDragDropArgs instead of an icon, so execution goes through the
        /// drag-drop overload, which reads the source icon's RightDropContextList.
        /// </summary>
        private bool canExecuteOutputIconDropSortPrint(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtDragDropArgs target = param as CDtDragDropArgs;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconDropSortPrint, target);
        }

        private void executeOutputIconDropSortPrint(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtDragDropArgs target = param as CDtDragDropArgs;

            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconDropSortPrint, target);
        }

        /// <summary>
        ///     出力アイコンドロップキャンセルコマンド
        /// </summary>
        public ICommand OutputIconDropCancelCommand
        {
            get
            {
                if (m_outputIconDropCancelCommand == null)
                {
                    m_outputIconDropCancelCommand = new CDtRelayCommand(executeOutputIconDropCancel, canExecuteOutputIconDropCancel);
                }

                return m_outputIconDropCancelCommand;
            }
        }

        private bool canExecuteOutputIconDropCancel(object param)
        {
            if (param == null)
            {
                return false;
            }

            CDtDragDropArgs target = param as CDtDragDropArgs;

            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.OutputIconDropCancel, target);
        }

        private void executeOutputIconDropCancel(object param)
        {
            if (param == null)
            {
                return;
            }

            CDtDragDropArgs target = param as CDtDragDropArgs;

            executeWithCheckDisableAtExecuting(DtCommandId.OutputIconDropCancel, target);
        }


        /// <summary>
        ///     出力アイコン表示形式の大表示コマンド
        /// </summary>
        public ICommand OutputIconsLargeCommand
        {
            // Created without a can-execute delegate, unlike the icon commands above.
            get { return m_outputIconsLargeCommand ?? (m_outputIconsLargeCommand = new CDtRelayCommand(executeOutputIconLarge)); }
        }

        private void executeOutputIconLarge(object param)
        {
            // The parameter comes from the item's IsChecked binding; anything that is not a bool
            // ends the call.
            if (!(param is bool))
            {
                return;
            }

            // Clicking the already-checked item only toggles visibility, leaving DisplayType
            // unchanged.
            if ((bool)param)
            {
                changeOutputBarVisibility();
                return;
            }

            // Otherwise Large is applied, and the bar is shown only if it is not already Visible,
            // so a click on the unchecked item never hides the bar. Example: bar hidden, mode
            // Small, click Large: DisplayType becomes Large and the bar becomes Visible.
            DisplayType = DtOutputDisplayType.Large;

            if (!Visibility.Visible.Equals(OwnerViewModel.OutputBarVisibility))
            {
                changeOutputBarVisibility();
            }
        }

        /// <summary>
        ///     出力アイコン表示形式の小表示コマンド
        /// </summary>
        public ICommand OutputIconsSmallCommand
        {
            get { return m_outputIconsSmallCommand ?? (m_outputIconsSmallCommand = new CDtRelayCommand(executeOutputIconsSmall)); }
        }

        /// <summary>
        /// Mirrors executeOutputIconLarge, for DtOutputDisplayType.Small.
        /// </summary>
        private void executeOutputIconsSmall(object param)
        {
            if (!(param is bool))
            {
                return;
            }

            if ((bool)param)
            {
                changeOutputBarVisibility();
                return;
            }

            DisplayType = DtOutputDisplayType.Small;

            if (!Visibility.Visible.Equals(OwnerViewModel.OutputBarVisibility))
            {
                changeOutputBarVisibility();
            }
        }

        /// <summary>
        ///     出力バー表示/非表示コマンド
        /// </summary>
        public ICommand OutputBarShowHideCommand
        {
            get
            {
                if (m_outputBarShowHideCommand == null)
                {
                    // Its execute ignores the parameter and always flips visibility.
                    m_outputBarShowHideCommand = new CDtRelayCommand(executeOutputBarShowHide);
                }

                return m_outputBarShowHideCommand;
            }
        }
        private void executeOutputBarShowHide(object param)
        {
            changeOutputBarVisibility();
        }

        /// <summary>
        /// 指定した出力アイコンIDをキー情報から取得する
        /// </summary>
        /// <param name="i_id">取得したいアイコンID</param>
        /// <returns>取得したアイコンViewModel</returns>
        [CLSCompliant(false)]
        public CDtOutputIconViewModel GetBindingIcon(string i_id)
        {
            // A null or empty id returns null without searching.
            if (string.IsNullOrEmpty(i_id))
            {
                return null;
            }
            // Only icons with a shortcut key are in the dictionary, so icons without one are never
            // found here. The Id comparison ignores case, so "abc" matches "ABC"; SingleOrDefault
            // throws InvalidOperationException when two mapped icons match.
            return m_outputBarKeyBindingDictionary.Keys.SingleOrDefault(x=>x.BaseIconInfo.Id.Equals(i_id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// ドラッグ＆ドロップでのコマンド実行時にIsEnabled制御を行う共通メソッド
        /// </summary>
        /// <param name="i_commandId">対象のコマンドId</param>
        /// <param name="i_args">ドラッグ＆ドロップイベント引数</param>
        private void executeWithCheckDisableAtExecuting(DtCommandId i_commandId, CDtDragDropArgs i_args)
        {
            // Only drags whose Source is an output icon are handled; any other source returns
            // without running the command.
            CDtOutputIconViewModel target = i_args.Source as CDtOutputIconViewModel;
            if (target == null)
            {
                return;
            }

            // The command's settings come from the source icon's RightDropContextList.
            // SingleOrDefault needs at most one entry per CommandId and throws otherwise; with no
            // entry, the command runs without disabling the bar.
            var cmdInfo = target.RightDropContextList.SingleOrDefault(x => x.CommandId == i_commandId);
            bool disableAtExecuting = false;
            if (cmdInfo != null)
            {
                disableAtExecuting = cmdInfo.DisableAtExecuting;
            }

            bool beforeIsSelected = false;
            bool isCommandDone = false;
            try
            {
                if (disableAtExecuting)
                {
                    beforeIsSelected = target.IsSelected;
                    IsEnabled = false;
                }

                // The drag-drop args, not the icon, are passed to the publisher.
                isCommandDone = OwnerViewModel.CommandPublisher.Execute(i_commandId, i_args);
            }
            finally
            {
                // The state is restored only if this call disabled the bar, and the selection is
                // put back only after a successful run.
                if (disableAtExecuting)
                {
                    IsEnabled = true;
                    if (isCommandDone)
                    {
                        target.IsSelected = beforeIsSelected;
                    }
                }
            }
        }

        /// <summary>
        /// 出力アイコンをコマンド引数にしてコマンド実行時にIsEnabled制御を行う共通メソッド
        /// </summary>
        /// <param name="i_commandId">対象のコマンドId</param>
        /// <param name="i_iconVM">出力アイコンViewModel</param>
        private void executeWithCheckDisableAtExecuting(DtCommandId i_commandId, CDtOutputIconViewModel i_iconVM)
        {
            // Same flow as the drag-drop overload, but the command entry comes from
            // IconContextList and the icon itself goes to the publisher. Unlike executeOutputIcon,
            // IsSelectedCancel is not consulted.
            var cmdInfo = i_iconVM.IconContextList.SingleOrDefault(x => x.CommandId == i_commandId);
            bool disableAtExecuting = false;
            if (cmdInfo != null)
            {
                disableAtExecuting = cmdInfo.DisableAtExecuting;
            }

            bool beforeIsSelected = false;
            bool isCommandDone = false;
            try
            {
                if (disableAtExecuting)
                {
                    beforeIsSelected = i_iconVM.IsSelected;
                    IsEnabled = false;
                }

                isCommandDone = OwnerViewModel.CommandPublisher.Execute(i_commandId, i_iconVM);
            }
            finally
            {
                if (disableAtExecuting)
                {
                    IsEnabled = true;
                    if (isCommandDone)
                    {
                        i_iconVM.IsSelected = beforeIsSelected;
                    }
                }
            }
        }

        /// <summary>
        /// 出力(ワーク)バー表示切替
        /// </summary>
        private void changeOutputBarVisibility()
        {
            // Before toggling, when the preview pane is visible and shows an edit preview with at
            // least one page, the preview settings' SizeChangedDelayTimerInterval is set to -1;
            // this happens whether the bar is about to be shown or hidden.
            if (Visibility.Visible.Equals(OwnerViewModel.PreviewPaneVisibility))
            {
                if (null != Status.PreviewItem && Status.PreviewItem.TotalPageInEditor > 0 && Status.IsEditPreview)
                {
                    // ページナビゲーション付きの編集プレビュー表示中
                    CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval = -1;
                }
            }

            //表示状態を変更する
            if (Visibility.Visible.Equals(OwnerViewModel.OutputBarVisibility))
            {
                // Hidden is used, not Collapsed; any state other than Visible, Collapsed included,
                // counts as not shown and is switched to Visible.
                OwnerViewModel.OutputBarVisibility = Visibility.Hidden;
            }
            else
            {
                OwnerViewModel.OutputBarVisibility = Visibility.Visible;
            }
        }

    }
}
