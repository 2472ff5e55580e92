/*
 * Fills a ribbon application menu from its view model's menu item data and keeps the menu in step
 * with that data. A rebuild happens when the DataContext changes, when one of three named
 * properties is replaced, or when a watched list raises CollectionChanged. Each rebuild drops
 * every item and every list subscription, then builds the whole tree again with addItems. addItems
 * recurses into sub-menus and subscribes to each observable list it walks. Property and list
 * changes rebuild through the dispatcher, while a DataContext change rebuilds at once. The
 * auxiliary pane holds a recently-opened-file view bound to a child view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 統合エディタのリボンのアプリケーションメニュー。
    /// DataContext の <see cref="CDtRibbonApplicationMenuViewModel"/> のメニュー項目 (RegistAndManageMenuItemList とそのサブメニュー) を表示し、
    /// 読み込まれたときにビューモデルの LoadedCommand でメニュー項目を作らせる。
    /// 補助ペインには最近使ったファイルの一覧 (ビューモデルの RecentlyOpenedFileListViewModel) を表示する。
    /// </summary>
    public class CDtRibbonApplicationMenu : RibbonApplicationMenu
    {
        /// <summary>表示中のメニュー項目のリスト (変更を監視する)</summary>
        private readonly List<INotifyCollectionChanged> m_watchedLists = new List<INotifyCollectionChanged>();

        /// <summary>
        /// アプリケーションメニューを生成する
        /// </summary>
        public CDtRibbonApplicationMenu()
        {
            this.DataContextChanged += dataContextChangedHandler;
            this.Loaded += loadedHandler;

            CDtRecentlyOpenedFileListView recentlyOpenedFileListView = new CDtRecentlyOpenedFileListView();
            // The path is read from the DataContext the view inherits from this menu, so the list
            // view follows the menu's view model.
            recentlyOpenedFileListView.SetBinding(FrameworkElement.DataContextProperty, new Binding("RecentlyOpenedFileListViewModel"));
            this.AuxiliaryPaneContent = recentlyOpenedFileListView;
        }

        /// <summary>
        /// ビューモデルのメニュー項目の差し替えを監視し、表示を作り直す
        /// </summary>
        private void dataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler moves from the old view model to the new one, so a replaced view model
            // no longer triggers rebuilds of this menu.
            INotifyPropertyChanged oldViewModel = e.OldValue as INotifyPropertyChanged;
            if (oldViewModel != null)
            {
                oldViewModel.PropertyChanged -= viewModelPropertyChangedHandler;
            }
            INotifyPropertyChanged newViewModel = e.NewValue as INotifyPropertyChanged;
            if (newViewModel != null)
            {
                newViewModel.PropertyChanged += viewModelPropertyChangedHandler;
            }
            // Runs at once, which also empties the menu when the new DataContext is null or not a
            // CDtRibbonApplicationMenuViewModel.
            rebuildItems();
        }

        /// <summary>
        /// 読み込み時にビューモデルへメニュー項目を作らせる
        /// </summary>
        private void loadedHandler(object sender, RoutedEventArgs e)
        {
            CDtRibbonApplicationMenuViewModel viewModel = this.DataContext as CDtRibbonApplicationMenuViewModel;
            if (viewModel != null && viewModel.LoadedCommand.CanExecute(this))
            {
                viewModel.LoadedCommand.Execute(this);
            }
        }

        /// <summary>
        /// メニュー項目のリストが差し替えられたら表示を作り直す
        /// </summary>
        private void viewModelPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RegistAndManageMenuItemList" || e.PropertyName == "ActionFolderMenuItemList" || e.PropertyName == "EditPropertyMenuItemList")
            {
                // Any of these three names queues a rebuild on the dispatcher instead of
                // rebuilding inside the notification. Several changes in a row queue several full
                // rebuilds, and each one starts from an empty menu.
                this.Dispatcher.BeginInvoke(new Action(rebuildItems));
            }
        }

        /// <summary>
        /// メニュー項目のリストの中身が変わったら表示を作り直す
        /// </summary>
        private void listChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(rebuildItems));
        }

        /// <summary>
        /// ビューモデルのメニュー項目から表示を作り直す
        /// </summary>
        private void rebuildItems()
        {
            // Every earlier subscription is removed first. Without this, each rebuild would add
            // another handler to the same list, and one change would then trigger several
            // rebuilds.
            foreach (INotifyCollectionChanged list in m_watchedLists)
            {
                list.CollectionChanged -= listChangedHandler;
            }
            m_watchedLists.Clear();
            this.Items.Clear();

            CDtRibbonApplicationMenuViewModel viewModel = this.DataContext as CDtRibbonApplicationMenuViewModel;
            if (viewModel == null || viewModel.RegistAndManageMenuItemList == null)
            {
                return;
            }

            // Only RegistAndManageMenuItemList is read here; its sub-menus are reached by the
            // recursion in addItems.
            addItems(this.Items, viewModel.RegistAndManageMenuItemList);
        }

        /// <summary>
        /// メニュー項目 (サブメニューを含む) を追加する
        /// </summary>
        /// <param name="io_items">追加先</param>
        /// <param name="i_menuItemList">メニュー項目のリスト</param>
        private void addItems(System.Windows.Controls.ItemCollection io_items, IList<CDtApplicationMenuItemData> i_menuItemList)
        {
            // A list that does not raise CollectionChanged is still shown but is not watched, so
            // later changes to it appear only after another rebuild.
            INotifyCollectionChanged observable = i_menuItemList as INotifyCollectionChanged;
            if (observable != null)
            {
                observable.CollectionChanged += listChangedHandler;
                m_watchedLists.Add(observable);
            }

            foreach (CDtApplicationMenuItemData itemData in i_menuItemList)
            {
                if (itemData.IsSeparator)
                {
                    // A separator takes its label from HeaderKey; findText gives null when the key
                    // is empty.
                    io_items.Add(new RibbonSeparator { Label = findText(itemData.HeaderKey) });
                    continue;
                }

                RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem
                {
                    Header = findText(itemData.HeaderKey),
                    ImageSource = itemData.ImageSource,
                    Command = itemData.Command,
                    CommandParameter = itemData.CommandParameter,
                    ToolTipTitle = findText(itemData.TitleKey),
                    ToolTipDescription = findText(itemData.InformationKey),
                };
                if (itemData.SubMenu != null && 0 < itemData.SubMenu.Count)
                {
                    // A non-empty sub-menu is built by recursion, and the recursive call itself
                    // subscribes to that list.
                    addItems(menuItem.Items, itemData.SubMenu);
                }
                else if (itemData.SubMenu != null && itemData.IsDisableWhenHasNoItems)
                {
                    // An empty sub-menu that is meant to hold items leaves its entry disabled.
                    menuItem.IsEnabled = false;
                    // Watched so that items added later rebuild the menu, and the rebuilt entry
                    // then has children and is left enabled. An empty sub-menu without
                    // IsDisableWhenHasNoItems stays enabled and is not watched.
                    INotifyCollectionChanged subMenu = itemData.SubMenu;
                    subMenu.CollectionChanged += listChangedHandler;
                    m_watchedLists.Add(subMenu);
                }
                io_items.Add(menuItem);
            }
        }

        /// <summary>
        /// 用語集のキーから表示文字列を取得する (キーがない場合はキーそのもの)
        /// </summary>
        /// <param name="i_key">用語集のキー</param>
        /// <returns>表示文字列</returns>
        private static string findText(string i_key)
        {
            if (string.IsNullOrEmpty(i_key))
            {
                return null;
            }
            // Example: a key "A" with no string resource of that name, or with no current
            // Application, returns "A". A resource of another type also falls back to the key.
            return (Application.Current != null ? Application.Current.TryFindResource(i_key) as string : null) ?? i_key;
        }
    }
}
