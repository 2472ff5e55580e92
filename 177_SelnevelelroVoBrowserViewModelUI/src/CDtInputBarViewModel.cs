/*
 * Builds the ribbon application menu that lists the owner's input icons and wires its entries to
 * relay commands that forward to the owner's command publisher. The constructor subscribes to the
 * owner's input-icon collection, and each change raises change notifications for the menu and its
 * enabled flag. The same handler attaches or detaches a per-icon listener, so that a display-name
 * change also refreshes the menu. Each read of InputBarSetting rebuilds the menu from the current
 * icons, one item per icon, each with a submenu built from that icon's context entries. The add,
 * edit and remove commands are created lazily and pass their command id to the publisher, and edit
 * and remove also pass the icon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Specialized;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// 入室管理アイコン操作バーのビューモデルクラス
    /// </summary>
    public class CDtInputBarViewModel : CDtUIViewModelBase
    {
        /// <summary>
        /// 入室管理設定
        /// </summary>
        private ObservableCollection<RibbonApplicationMenuItem> _inputBarSetting;

        /// <summary>
        /// 入力アイコン追加コマンド
        /// </summary>
        private ICommand m_sendButtonAddCommand;

        /// <summary>
        /// 入力アイコン編集コマンド
        /// </summary>
        private ICommand m_sendButtonEditCommand;

        /// <summary>
        /// 入力アイコン削除コマンド
        /// </summary>
        private ICommand m_sendButtonRemoveCommand;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerViewModel">親ビューモデル</param>
        public CDtInputBarViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            // This check keeps the subscription below from failing with a NullReferenceException
            // on the Status access.
            if (i_ownerViewModel == null)
            {
                throw new ArgumentNullException("i_ownerViewModel", "Argument i_ownerViewModel is null.");
            }

            // From here on, every add, remove, replace or reset of the owner's icon list triggers
            // a menu refresh through inputIconsCollectionChanged.
            i_ownerViewModel.Status.InputIcons.CollectionChanged += inputIconsCollectionChanged;
        }

        /// <summary>
        /// アプリケーションメニューのInputBarSetting
        /// </summary>
        public ObservableCollection<RibbonApplicationMenuItem> InputBarSetting
        {
            get
            {
                // The collection is created once and reused, so a binding keeps the same instance
                // across refreshes.
                if (_inputBarSetting == null)
                {
                    _inputBarSetting = new ObservableCollection<RibbonApplicationMenuItem>();
                }

                // Each read clears and refills the collection from scratch. With three icons the
                // menu ends with exactly three items, whatever it held before. With no icons it
                // stays empty, which makes InputBarSettingEnabled false.
                _inputBarSetting.Clear();
                // The typed foreach casts each element, so any element that is not a
                // CDtInputIconViewModel throws InvalidCastException.
                foreach (CDtInputIconViewModel iconVM in base.OwnerViewModel.Status.InputIcons)
                {
                    RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem();
                    menuItem.Header = iconVM.DisplayName;
                    // Each rebuild gives the item a fresh submenu collection made from the icon's
                    // current context entries.
                    menuItem.ItemsSource = createInputSubMenu(iconVM);
                    _inputBarSetting.Add(menuItem);
                }
                
                return _inputBarSetting;
            }
        }

        /// <summary>
        /// 入室管理のメニューが利用可能かどうかを取得する
        /// </summary>

        public bool InputBarSettingEnabled { get { return (_inputBarSetting != null) && (_inputBarSetting.Count > 0); } }

        /// <summary>
        /// 地点アイコンの右クリックメニュー初期化
        /// </summary>
        /// <param name="i_iconVM">入室管理アイコン</param>
        /// <returns>メニュー明細</returns>
        private Collection<System.Windows.Controls.Control> createInputSubMenu(CDtInputIconViewModel i_iconVM)
        {
            // One control is added per context entry, in the order of ContextInfoList. An icon
            // with no entries gets an empty submenu.
            Collection<System.Windows.Controls.Control> retMenuItemCollection = new Collection<System.Windows.Controls.Control>();
            
            foreach (CDtIconContextInfo menuInfo in i_iconVM.ContextInfoList)
            {
                // The argument types choose the overload that builds a single entry.
                System.Windows.Controls.Control compositMenuItem = createInputSubMenu(menuInfo,i_iconVM);
                retMenuItemCollection.Add(compositMenuItem);
            }

            return retMenuItemCollection;
        }

        /// <summary>
        /// 地点アイコンの右クリックメニュー初期化
        /// </summary>
        /// <param name="i_iconVM">地点アイコンViewModel</param>
        /// <param name="i_menuInfo">コンテキストメニュー情報</param>
        /// <returns>地点アイコン右クリックメニュー</returns>
        private System.Windows.Controls.Control createInputSubMenu(CDtIconContextInfo i_menuInfo, CDtInputIconViewModel i_iconVM)
        {
            // Separators get no header, command or parameter.
            if (i_menuInfo.IsSeparator)
            {
                return new RibbonSeparator();
            }

            RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem();
            // Only SendIcon and SendIconRemove get a header and a command. Any other id yields an
            // item with no header or command that still carries the icon as its parameter.
            // TryFindResource returns null for an unknown key, which leaves the header empty.
            if (i_menuInfo.CommandId == DtCommandId.SendIcon)
            {
                menuItem.Header = Application.Current.TryFindResource(i_menuInfo.Key);
                // SendIcon is bound to the edit command, not to the add command.
                menuItem.Command = this.SendButtonEditCommand;
            }
            else if (i_menuInfo.CommandId == DtCommandId.SendIconRemove)
            {
                menuItem.Header = Application.Current.TryFindResource(i_menuInfo.Key);
                menuItem.Command = this.SendButtonRemoveCommand;
            }
            // The icon becomes the command parameter, so the edit and remove predicates and
            // actions receive the icon this entry belongs to.
            menuItem.CommandParameter = i_iconVM;
            return menuItem;
            
        }

        /// <summary>
        /// 入室管理のアイコンコレクションが更新された場合に、コンテキストメニュー、初期化のファイル読込みに通知される
        /// </summary>
        /// <param name="sender">ソース</param>
        /// <param name="e">イベントデータ</param>
        private void inputIconsCollectionChanged(object sender ,NotifyCollectionChangedEventArgs e)
        {
            // Both properties are announced for every kind of change. InputBarSettingEnabled only
            // reads the cached collection's count, so it reflects the icon list only once
            // InputBarSetting has been read and rebuilt.
            base.NotifyPropertyChanged("InputBarSetting");
            base.NotifyPropertyChanged("InputBarSettingEnabled");
            // Replace, Move and Reset actions refresh the menu but attach or detach no icon
            // listeners.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object item in e.NewItems)
                {
                    // The as-cast skips items that are not input icons instead of throwing.
                    CDtInputIconViewModel iconVM = item as CDtInputIconViewModel;
                    if (iconVM != null)
                    {
                        iconVM.PropertyChanged += iconPropertyChanged;
                    }

                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in e.OldItems)
                {
                    CDtInputIconViewModel iconVM = item as CDtInputIconViewModel;
                    if (iconVM != null)
                    {
                        // Detaching stops a removed icon from refreshing this menu later.
                        iconVM.PropertyChanged -= iconPropertyChanged;
                    }
                }
            }
            
        }

        /// <summary>
        /// CDtInputIconViewModelのコレクションが更新された場合に、表示名が変更されるため、InputBarSettingプロパティは変更通知する
        /// </summary>
        /// <param name="sender">更新された入室管理のアイコン</param>
        /// <param name="e">更新された入室管理のアイコンのプロパティ名</param>
        private void iconPropertyChanged(object sender,PropertyChangedEventArgs e)
        {
            // Only a DisplayName change triggers a rebuild. InputBarSettingEnabled is not
            // re-announced here because the icon count does not change.
            if (e.PropertyName == "DisplayName")
            {
                base.NotifyPropertyChanged("InputBarSetting");
            }
        }

        /// <summary>
        /// 入力アイコン追加コマンド
        /// </summary>
        public ICommand SendButtonAddCommand
        {
            get
            {
                if (m_sendButtonAddCommand == null)
                {
                    // The command is created on first access and the same instance is returned
                    // afterwards. Can-execute is evaluated through the publisher for the
                    // SendIconAdd id.
                    m_sendButtonAddCommand = new CDtRelayCommand(new Action<object>(this.executeSendButtonAddCommand), new Predicate<object>(this.canExecuteSendButtonAddCommand));
                }

                return m_sendButtonAddCommand;
            }
        }

        /// <summary>
        /// 入力アイコン追加コマンドが実行可能かどうかを取得する
        /// </summary>
        /// <param name="param">内部処理に渡されるデータ</param>
        /// <returns>実行可能であるならtrue</returns>
        private bool canExecuteSendButtonAddCommand(object param)
        {
            // The add command takes no icon, so the parameter is ignored.
            return base.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SendIconAdd);
        }

        /// <summary>
        /// 入力アイコン追加コマンド実行
        /// </summary>
        /// <param name="param">内部処理に渡されるデータ</param>
        private void executeSendButtonAddCommand(object param)
        {
            base.OwnerViewModel.CommandPublisher.Execute(DtCommandId.SendIconAdd);
        }

        /// <summary>
        /// 入力アイコン編集コマンド
        /// </summary>
        public ICommand SendButtonEditCommand
        {
            get
            {
                if (m_sendButtonEditCommand == null)
                {
                    m_sendButtonEditCommand = new CDtRelayCommand(new Action<object>(this.executeSendButtonEditCommand), new Predicate<object>(this.canExecuteSendButtonEditCommand));
                }

                return m_sendButtonEditCommand;
            }
        }

        /// <summary>
        /// 入力アイコン編集コマンドが実行可能かどうかを取得する
        /// </summary>
        /// <param name="param">内部処理に渡されるデータ</param>
        /// <returns>実行可能であるならtrue</returns>
        private bool canExecuteSendButtonEditCommand(object param)
        {
            // A null parameter disables the command without asking the publisher.
            if (param == null)
            {
                return false;
            }
            
            // A non-null parameter that is not an input icon becomes null through the as-cast and
            // is still passed to the publisher.
            CDtInputIconViewModel inputIconVM = param as CDtInputIconViewModel;
            return base.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SendIcon, inputIconVM);
        }

        /// <summary>
        /// 入力アイコン上書きコマンド実行
        /// </summary>
        /// <param name="param">内部処理に渡されるデータ</param>
        private void executeSendButtonEditCommand(object param)
        {
            // A null parameter makes execution a no-op, matching the can-execute result.
            if (param == null)
            {
                return;
            }

            CDtInputIconViewModel inputIconVM = param as CDtInputIconViewModel;
            base.OwnerViewModel.CommandPublisher.Execute(DtCommandId.SendIcon, inputIconVM);
        }
        /// <summary>
        /// 入力アイコン削除コマンド
        /// </summary>
        public ICommand SendButtonRemoveCommand
        {
            get
            {
                if (m_sendButtonRemoveCommand == null)
                {
                    m_sendButtonRemoveCommand = new CDtRelayCommand(new Action<object>(this.executeSendButtonRemoveCommand), new Predicate<object>(this.canExecuteSendButtonRemoveCommand));
                }

                return m_sendButtonRemoveCommand;
            }
        }

        /// <summary>
        /// 入力アイコン削除コマンドが実行可能かどうかを取得する
        /// </summary>
        /// <param name="param">内部処理に渡されるデータ</param>
        /// <returns>実行可能であるならtrue</returns>
        private bool canExecuteSendButtonRemoveCommand(object param)
        {
            // Same rule as for edit: with no icon the remove command is disabled.
            if (param == null)
            {
                return false;
            }

            CDtInputIconViewModel inputIconVM = param as CDtInputIconViewModel;
            return base.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SendIconRemove, inputIconVM);
        }

        /// <summary>
        /// 入力アイコン削除コマンド実行
        /// </summary>
        /// <param name="param">内部処理に渡されるデータ</param>
        private void executeSendButtonRemoveCommand(object param)
        {
            // A null parameter returns without publishing, so nothing is removed.
            if (param == null)
            {
                return;
            }

            // A non-icon parameter reaches the publisher as null together with the SendIconRemove
            // id.
            CDtInputIconViewModel inputIconVM = param as CDtInputIconViewModel;
            base.OwnerViewModel.CommandPublisher.Execute(DtCommandId.SendIconRemove, inputIconVM);
        }
    }
}
