/*
 * Keeps a list of navigation tab view models in step with the shared Status. The constructor
 * subscribes to Status.NavigationTabs changes, which rebuild Tabs through SetNavigationTab, and to
 * Status.PropertyChanged, which maps Status.SelectedNavigationTab back onto SelectedTab. Setting
 * SelectedTab first calls the CommandPublisher's ExecuteRename, ExecutePropertyUpdate and
 * ExecuteMemoUpdate, then writes the new tab's data into Status, so selection flows both ways. The
 * remaining members are lazily built relay commands that pass a DtCommandId, with or without the
 * bound parameter, to the owner's CommandPublisher. Dispose detaches both subscriptions and
 * disposes the tab view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Collections.Specialized;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Status holds a reference to this object through the two subscribed handlers until Dispose
    /// removes them.
    /// </summary>
    public class CDtNavigationViewModel : CDtUIViewModelBase, IDisposable
    {
        /// <summary>
        /// Created lazily by Tabs. Dispose reads the field directly, so it disposes nothing when
        /// the list was never built.
        /// </summary>
        private ObservableCollection<CDtNavigationTabItemViewModel> m_tabs;
        /// <summary>
        /// Changed only by the SelectedTab setter, so every change passes through the
        /// CommandPublisher calls and the Status write-back there.
        /// </summary>
        private CDtNavigationTabItemViewModel m_selectedTab;
        private Visibility m_closeButtonVisibility;

        /// <summary>
        /// Each command field is filled on the first read of its property and then reused, so every
        /// binding gets the same instance.
        /// </summary>
        private ICommand m_tabSelectionChangedCommand;
        private ICommand m_libraryManageCommand;
        private ICommand m_cabinetConnectCommand;
        private ICommand m_cabinetDisconnectCommand;
        private ICommand m_renameStartCommand;
        private ICommand m_folderCreateCommand;
        private ICommand m_itemDeleteCommand;
        private ICommand m_annotationConvertCommand;
        private ICommand m_faxTotalCountGetCommand;
        private ICommand m_faxSubTreeAddCommand;
        private ICommand m_faxSubTreeEditCommand;
        private ICommand m_faxSubTreeDeleteCommand;
        private ICommand m_faxRepairCommand;
        private ICommand m_showCategorySearchDialogCommand;

        /// <summary>
        /// Status must already be available from the base class here, and its NavigationTabs must
        /// be non-null. Tabs stays empty until the first NavigationTabs change calls
        /// SetNavigationTab, or until SetNavigationTab is called directly.
        /// </summary>
        public CDtNavigationViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel)
        {
            try
            {
                // The end entry sits in finally, so it is logged even when a subscription throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // CommonStatusのプロパティ変更イベントを登録
                Status.PropertyChanged += commonStatusPropertyChangedHandler;
                // ナビゲーションタブのコレクション変更イベントを登録
                Status.NavigationTabs.CollectionChanged += tabsCollectionChangedHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ナビゲーションタブのコレクションです。
        /// </summary>
        public ObservableCollection<CDtNavigationTabItemViewModel> Tabs
        {
            // Starts empty on first read; only SetNavigationTab fills it.
            get
            {
                if (m_tabs == null)
                {
                    m_tabs = new ObservableCollection<CDtNavigationTabItemViewModel>();
                }
                return m_tabs;
            }
        }

        /// <summary>
        /// 選択された表示タブのViewModelです。
        /// </summary>
        public CDtNavigationTabItemViewModel SelectedTab
        {
            get { return m_selectedTab; }
            // The three CommandPublisher calls run while m_selectedTab and
            // Status.SelectedNavigationTab still hold the previous tab. There is no equality
            // check, so assigning the same tab repeats every step. A null value is not accepted,
            // because the last line reads TabData from it.
            set
            {
                OwnerViewModel.CommandPublisher.ExecuteRename();
                OwnerViewModel.CommandPublisher.ExecutePropertyUpdate(false);
                OwnerViewModel.CommandPublisher.ExecuteMemoUpdate();

                m_selectedTab = value;
                NotifyPropertyChanged("SelectedTab");
                // If Status reports this write through PropertyChanged, selectTab finds
                // SelectedTab already matching and returns, so the setter is not entered again.
                Status.SelectedNavigationTab = m_selectedTab.TabData;
            }
        }

        /// <summary>
        /// タブを閉じるボタンの可視性。
        /// Visible, Hidden, Collapsed
        /// </summary>
        public Visibility CloseButtonVisibility
        {
            get { return m_closeButtonVisibility; }
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                m_closeButtonVisibility = value;
                NotifyPropertyChanged("CloseButtonVisibility");
            }
        }

        /// <summary>
        /// ナビゲーションタブ コレクション変更イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabsCollectionChangedHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event arguments are not inspected. Any add, remove, move, replace or reset in
            // Status.NavigationTabs triggers a full reconciliation of Tabs.
            SetNavigationTab();
        }

        /// <summary>
        /// 共通ステータス プロパティ変更イベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void commonStatusPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Other Status properties are ignored by this view model.
            if (e.PropertyName == "SelectedNavigationTab")
            {
                selectTab();
            }
        }

        /// <summary>
        /// ナビゲーションタブの選択変更コマンドです。
        /// </summary>
        public ICommand TabSelectionChangedCommand
        {
            get
            {
                if (m_tabSelectionChangedCommand == null)
                {
                    m_tabSelectionChangedCommand = new CDtRelayCommand(tabSelectionChanged);
                }
                return m_tabSelectionChangedCommand;
            }
        }

        /// <summary>
        /// ナビゲーションタブの選択が変更されたときに呼ばれます。
        /// </summary>
        /// <param name="param"></param>
        private void tabSelectionChanged(object param)
        {
            // The parameter is the raw event object from the view. If GetEventArgs yields no
            // SelectionChangedEventArgs, nothing is published.
            var args = CDtUIViewModelUtility.GetEventArgs<System.Windows.Controls.SelectionChangedEventArgs>(param);
            if (args == null) { return; }
            // SelectionChanged is a bubbling routed event, so selections made in selectors inside
            // a tab arrive here too. Checking the first added and removed items for the tab view
            // model type drops those. An event whose added and removed lists are both empty still
            // passes.
            if ((args.AddedItems.Count > 0) && !(args.AddedItems[0] is CDtNavigationTabItemViewModel)) { return; }
            if ((args.RemovedItems.Count > 0) && !(args.RemovedItems[0] is CDtNavigationTabItemViewModel)) { return; }

            // Only the id is published; the selection arguments are not passed on.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.NavigationTabSelectionChanged);
        }

        /// <summary>
        /// ライブラリ管理のコマンドです。
        /// </summary>
        public ICommand LibraryManageCommand
        {
            get
            {
                if (m_libraryManageCommand == null)
                {
                    m_libraryManageCommand = new CDtRelayCommand(executeLibraryManage, canExecuteLibraryManage);
                }
                return m_libraryManageCommand;
            }
        }

        /// <summary>
        /// ライブラリ管理コマンドが実行できるかの判定を返します。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool canExecuteLibraryManage(object param)
        {
            // Library management is published as SearchDocumentRegist, and neither delegate passes
            // on the bound parameter.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SearchDocumentRegist);
        }

        /// <summary>
        /// ライブラリ管理コマンドを実行します。
        /// </summary>
        /// <param name="param"></param>
        private void executeLibraryManage(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SearchDocumentRegist);
        }

        /// <summary>
        /// Cabinet Connect のコマンドです。
        /// </summary>
        public ICommand CabinetConnectCommand
        {
            get
            {
                if (m_cabinetConnectCommand == null)
                {
                    m_cabinetConnectCommand = new CDtRelayCommand(executeCabinetConnectCommand, canExecuteCabinetConnectCommand);
                }
                return m_cabinetConnectCommand;
            }
        }

        /// <summary>
        /// Cabinet Connect のコマンドを実行します。
        /// </summary>
        /// <param name="param"></param>
        private void executeCabinetConnectCommand(object param)
        {
            // Cabinet connect and disconnect map to DocumentDrawerConnect and
            // DocumentDrawerBreakaway and pass the bound parameter through unchanged, in both
            // CanExecute and Execute.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DocumentDrawerConnect, param);
        }

        /// <summary>
        /// Cabinet Connect のコマンドが実行できるかどうかを返します。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool canExecuteCabinetConnectCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DocumentDrawerConnect, param);
        }

        /// <summary>
        /// Cabinet Disconnect のコマンドです。
        /// </summary>
        public ICommand CabinetDisconnectCommand
        {
            get
            {
                if (m_cabinetDisconnectCommand == null)
                {
                    m_cabinetDisconnectCommand = new CDtRelayCommand(executeCabinetDisconnectCommand, canExecuteCabinetDisconnectCommand);
                }
                return m_cabinetDisconnectCommand;
            }
        }

        /// <summary>
        /// Cabinet Disconnect のコマンドを実行します。
        /// </summary>
        /// <param name="param"></param>
        private void executeCabinetDisconnectCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DocumentDrawerBreakaway, param);
        }

        /// <summary>
        /// Cabinet Disconnect のコマンドが実行できるかどうかを返します。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool canExecuteCabinetDisconnectCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DocumentDrawerBreakaway, param);
        }

        /// <summary>
        /// 名前の変更コマンドです。
        /// </summary>
        public ICommand RenameStartCommand
        {
            get
            {
                if (m_renameStartCommand == null)
                {
                    m_renameStartCommand = new CDtRelayCommand(executeItemRenameStart, canExecuteItemRenameStart);
                }
                return m_renameStartCommand;
            }
        }

        /// <summary>
        /// 名前の変更コマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeItemRenameStart(object param)
        {
            // The same substitution is applied in CanExecute and Execute. In the two folder
            // browser dialog types, both the enabled state and the action therefore concern the
            // selected navigation node, whatever the caller bound.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.RenameStart, getFolderBrowserDialogSelectedNode(param));
        }

        /// <summary>
        /// 名前の変更コマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteItemRenameStart(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.RenameStart, getFolderBrowserDialogSelectedNode(param));
        }

        /// <summary>
        /// In the FolderBrowserDialog and FolderBrowserDBManagerCrawlScopeSetDialog browser types, the caller's param is
        /// always replaced by the selected navigation node, which may be null. In every other type
        /// param is returned as is.
        /// </summary>
        private object getFolderBrowserDialogSelectedNode(object param)
        {
            // Type and the selected node are read on each call, so a selection change between
            // CanExecute and Execute is reflected.
            if (OwnerViewModel.Type == DtBrowserType.FolderBrowserDialog
                || OwnerViewModel.Type == DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog)
            {
                param = Status.SelectedNavigationNode;
            }

            return param;
        }

        /// <summary>
        /// フォルダ新規作成のコマンドです。
        /// </summary>
        public ICommand FolderCreateCommand
        {
            get
            {
                if (m_folderCreateCommand == null)
                {
                    m_folderCreateCommand = new CDtRelayCommand(executeFolderCreate, canExecuteFolderCreate);
                }
                return m_folderCreateCommand;
            }
        }

        /// <summary>
        /// フォルダ新規作成のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeFolderCreate(object param)
        {
            // Folder creation is published as PropertyNew with the bound parameter as given;
            // unlike rename and delete, it gets no node substitution.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.PropertyNew, param);
        }

        /// <summary>
        /// フォルダ新規作成のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteFolderCreate(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PropertyNew, param);
        }

        /// <summary>
        /// アイテムの削除のコマンドです。
        /// </summary>
        public ICommand ItemDeleteCommand
        {
            get
            {
                if (m_itemDeleteCommand == null)
                {
                    m_itemDeleteCommand = new CDtRelayCommand(executeItemDelete, canExecuteItemDelete);
                }
                return m_itemDeleteCommand;
            }
        }

        /// <summary>
        /// アイテムの削除のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeItemDelete(object param)
        {
            // Deletion is published as PropertyDelete, with the same dialog-dependent parameter
            // substitution as rename.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.PropertyDelete, getFolderBrowserDialogSelectedNode(param));
        }

        /// <summary>
        /// アイテムの削除のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteItemDelete(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.PropertyDelete, getFolderBrowserDialogSelectedNode(param));
        }

        /// <summary>
        /// Where the command to connect Annotation Cabinet.
        /// </summary>
        public ICommand AnnotationConvertCommand
        {
            get
            {
                if (m_annotationConvertCommand == null)
                {
                    m_annotationConvertCommand = new CDtRelayCommand(executeAnnotationConvertCommand, canExecuteAnnotationConvertCommand);
                }
                return m_annotationConvertCommand;
            }
        }

        /// <summary>
        /// Connect the Annotation Cabinet.
        /// </summary>
        /// <param name="param">parameter</param>
        private void executeAnnotationConvertCommand(object param)
        {
            // Published as AnnotationLibExcute with no parameter, so the bound parameter is
            // dropped in both delegates.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.AnnotationLibExcute);
        }

        /// <summary>
        /// whether to connect the Annotation cabinet.
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns></returns>
        private bool canExecuteAnnotationConvertCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.AnnotationLibExcute);
        }

        /// <summary>
        /// 枚数取得のコマンドです。
        /// </summary>
        public ICommand FaxTotalCountCommand
        {
            get
            {
                if (m_faxTotalCountGetCommand == null)
                {
                    m_faxTotalCountGetCommand = new CDtRelayCommand(executeFaxTotalCountGetCommand, canExecuteFaxTotalCountGetCommand);
                }
                return m_faxTotalCountGetCommand;
            }
        }

        /// <summary>
        /// 枚数取得のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeFaxTotalCountGetCommand(object param)
        {
            // The fax commands (total count, subtree add, edit, delete, repair) each map to one
            // DtCommandId and pass the bound parameter through unchanged.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FaxTotalCountGet, param);
        }

        /// <summary>
        /// 枚数取得のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteFaxTotalCountGetCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FaxTotalCountGet, param);
        }

        /// <summary>
        /// 枝追加のコマンドです。
        /// </summary>
        public ICommand FaxSubTreeAddCommand
        {
            get
            {
                if (m_faxSubTreeAddCommand == null)
                {
                    m_faxSubTreeAddCommand = new CDtRelayCommand(executeFaxSubTreeAddCommand, canExecuteFaxSubTreeAddCommand);
                }
                return m_faxSubTreeAddCommand;
            }
        }

        /// <summary>
        /// 枝追加のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeFaxSubTreeAddCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FaxSubTreeAdd, param);
        }

        /// <summary>
        /// 枝追加のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteFaxSubTreeAddCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FaxSubTreeAdd, param);
        }

        /// <summary>
        /// 枝編集のコマンドです。
        /// </summary>
        public ICommand FaxSubTreeEditCommand
        {
            get
            {
                if (m_faxSubTreeEditCommand == null)
                {
                    m_faxSubTreeEditCommand = new CDtRelayCommand(executeFaxSubTreeEditCommand, canExecuteFaxSubTreeEditCommand);
                }
                return m_faxSubTreeEditCommand;
            }
        }

        /// <summary>
        /// 枝編集のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeFaxSubTreeEditCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FaxSubTreeEdit, param);
        }

        /// <summary>
        /// 枝編集のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteFaxSubTreeEditCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FaxSubTreeEdit, param);
        }

        /// <summary>
        /// 枝削除のコマンドです。
        /// </summary>
        public ICommand FaxSubTreeDeleteCommand
        {
            get
            {
                if (m_faxSubTreeDeleteCommand == null)
                {
                    m_faxSubTreeDeleteCommand = new CDtRelayCommand(executeFaxSubTreeDeleteCommand, canExecuteFaxSubTreeDeleteCommand);
                }
                return m_faxSubTreeDeleteCommand;
            }
        }

        /// <summary>
        /// 枝削除のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeFaxSubTreeDeleteCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FaxSubTreeDelete, param);
        }

        /// <summary>
        /// 枝削除のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteFaxSubTreeDeleteCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FaxSubTreeDelete, param);
        }

        /// <summary>
        /// 補正のコマンドです。
        /// </summary>
        public ICommand FaxRepairCommand
        {
            get
            {
                if (m_faxRepairCommand == null)
                {
                    m_faxRepairCommand = new CDtRelayCommand(executeFaxRepairCommand, canExecuteFaxRepairCommand);
                }
                return m_faxRepairCommand;
            }
        }

        /// <summary>
        /// 補正のコマンドを実行します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        private void executeFaxRepairCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.FaxRepair, param);
        }

        /// <summary>
        /// 補正のコマンドが実行できるかを判定します。
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <returns>実行できるかどうか</returns>
        private bool canExecuteFaxRepairCommand(object param)
        {
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.FaxRepair, param);
        }

        /// <summary>
        /// 分類を一覧項目として表示するコマンドです。
        /// </summary>
        public ICommand ShowCategorySearchDialogCommand
        {
            get
            {
                if (m_showCategorySearchDialogCommand == null)
                {
                    m_showCategorySearchDialogCommand = new CDtRelayCommand(executeShowCategorySearchDialogCommand, canExecuteShowCategorySearchDialogCommand);
                }
                return m_showCategorySearchDialogCommand;
            }
        }

        private bool canExecuteShowCategorySearchDialogCommand(object param)
        {
            // Published without a parameter, in both this delegate and the execute delegate below.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ShowCategorySearchDialog); ;
        }

        /// <summary>
        /// 分類を一覧項目として表示するコマンドを実行します。
        /// </summary>
        private void executeShowCategorySearchDialogCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ShowCategorySearchDialog);
        }

        /// <summary>
        /// Tabs.Dataから Tabs へ 表示する Tabを設定します。
        /// </summary>
        internal void SetNavigationTab()
        {
            try
            {
                // Reconciles Tabs with Status.NavigationTabs in three passes: it removes view
                // models whose data is gone, inserts view models for new data, and moves existing
                // ones until both lists share the same order.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // 保持したTabsの中から削除するTabを抽出
                Collection<CDtNavigationTabItemViewModel> removeTabItems = new Collection<CDtNavigationTabItemViewModel>();
                // Removals are collected first and applied in a second loop, because removing from
                // Tabs inside its own foreach would throw. Membership is decided by Contains on
                // TabData, so it follows the equality defined by CDtNavigationData.
                foreach (CDtNavigationTabItemViewModel tab in Tabs)
                {
                    if (!Status.NavigationTabs.Contains(tab.TabData))
                    {
                        removeTabItems.Add(tab);
                    }
                }

                // 削除するTabを削除
                if (removeTabItems.Count > 0)
                {
                    foreach (CDtNavigationTabItemViewModel item in removeTabItems)
                    {
                        Tabs.Remove(item);
                    }
                }

                // Tabsリストを反映
                foreach (CDtNavigationData tab in Status.NavigationTabs)
                {
                    // Status.NavigationTabs is walked in order, so when a tab is reached every
                    // earlier position already matches and an insert at its index lands within
                    // range. SingleOrDefault throws InvalidOperationException if two view models
                    // hold equal TabData, and the catch below logs it.
                    var tabItem = Tabs.SingleOrDefault(x => x.TabData.Equals(tab));
                    // 新規追加 or 移動（開いているタブを右クリック⇒ラベル/注釈設定⇒閉じた位置が変わったタブをMove）
                    if (tabItem == null)
                    {
                        // Data with no view model gets a new one, placed at the same index it has
                        // in Status.NavigationTabs.
                        var target = getTabItemiewModel(tab);
                        Tabs.Insert(Status.NavigationTabs.IndexOf(tab), target);
                        continue;
                    }
                    // タブ順変更
                    while (Status.NavigationTabs.IndexOf(tab) != Tabs.IndexOf(tabItem))
                    {
                        // Example: Status holds [A, B, C] and Tabs holds [B, A] after removals.
                        // For A, Move(1, 0) gives [A, B]. B already sits at index 1. C is missing
                        // and is inserted at 2, giving [A, B, C].
                        Tabs.Move(Tabs.IndexOf(tabItem), Status.NavigationTabs.IndexOf(tab));
                    }
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // ArgumentOutOfRangeException and InvalidOperationException are logged and
                // swallowed, which can leave Tabs partly reconciled until the next collection
                // change. Other exception types propagate after the end entry is logged.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 選択状態のタブを選択タブへ反映します
        /// </summary>
        private void selectTab()
        {
            // 現在のタブと変更後のタブが同じなら処理終了
            if (SelectedTab != null && SelectedTab.TabData.Equals(Status.SelectedNavigationTab))
            {
                return;
            }

            // 選択タブのTabItemViewModelを抽出
            var searchedTab = Tabs.SingleOrDefault(x => x.TabData.Equals(Status.SelectedNavigationTab));
            // When no view model matches yet, for example because SetNavigationTab has not
            // inserted it, SelectedTab stays as it was. More than one match makes SingleOrDefault
            // throw, and there is no catch in this method.
            if (searchedTab != null)
            {
                // Assigning through the property runs the setter's CommandPublisher calls and
                // writes the same data back to Status, which the guard above then stops.
                SelectedTab = searchedTab;
            }
        }

        /// <summary>
        /// Builds a new view model on each call. SetNavigationTab calls it only for data that has
        /// no view model in Tabs.
        /// </summary>
        private CDtNavigationTabItemViewModel getTabItemiewModel(CDtNavigationData tab)
        {
            return new CDtNavigationTabItemViewModel(OwnerViewModel, tab);
        }

        public override string ToString()
        {
            // Reading Tabs here creates the list if needed. With three tabs the result is
            // "TabsCount: 3 ", with a trailing space.
            return string.Format(CultureInfo.InvariantCulture, "TabsCount: {0} ", Tabs.Count);
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does all the work; SuppressFinalize then takes the object out of
            // finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">マネージリソースをクリアするかどうか</param>
        internal void Dispose(bool i_disposing)
        {
            // With i_disposing false, nothing is released. The handlers are detached before any
            // view model is disposed, so no Status event can reach this object while its tabs are
            // being torn down.
            if (i_disposing)
            {
                // プロパティ変更イベントを解除
                Status.PropertyChanged -= commonStatusPropertyChangedHandler;
                // ナビゲーションタブのコレクション変更イベントを解除
                Status.NavigationTabs.CollectionChanged -= tabsCollectionChangedHandler;

                //リストのリソース解放
                if (m_tabs != null)
                {
                    // m_tabs is not cleared, so the disposed items remain in it after Dispose.
                    foreach (CDtNavigationTabItemViewModel item in m_tabs)
                    {
                        item.Dispose();
                    }
                }
                //制御中のタブのリソース解放
                if (m_selectedTab != null)
                {
                    // The selected tab is disposed separately, which reaches it even after
                    // SetNavigationTab has removed it from m_tabs.
                    m_selectedTab.Dispose();
                }
            }
        }
    }
}
