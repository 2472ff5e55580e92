/*
 * Chooses which property-definition manager builds the property pane data, based on the node
 * selected in the navigation tree and the items selected in the file list. It then stores that
 * data, or an empty replacement, in the browser status held by the logic view model.
 * CDtPropertyItemsSelector creates one manager per container kind on first use and picks one by
 * casting the tree node's view item. File-list selections take precedence over the tree node
 * unless the navigation pane is current. SetPropertyPaneItemsControl also ends property editing
 * and clears the pane when nothing fits, while UpdatePropertyPaneData only refreshes and leaves
 * the pane as it was on a miss. CDtPropertyPaneDisplayData reads per-property display settings
 * from the element children of an XML node, and CDtPropertyUniqueData pairs a cabinet key with a
 * display item type.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロパティ入力表示アイテム選択クラス
    /// </summary>
    public class CDtPropertyItemsSelector
    {
        /// <summary>
        /// Source of all browser status read and written here. It may be null through the public
        /// constructor, which is why each public method returns early on null.
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// Each manager field stays null until its accessor below first creates it, so code should
        /// read the managers only through those accessors.
        /// </summary>
        private CDtCabinetPropertyItemsManager m_cabinetPropertyItemsManager;
        private CDtCheckoutFolderPropertyItemsManager m_checkoutFolderPropertyItemsManager;
        private CDtRecycleBinPropertyItemsManager m_recycleBinPropertyItemsManager;
        private CDtCategoryRecycleBinPropertyItemsManager m_categoryRecycleBinPropertyItemsManager;
        private CDtCategorySearchItemPropertyItemsManager m_categorySearchItemPropertyItemsManager;
        private CDtWorkingFolderPropertyItemsManager m_workingFodlerPropertyItemsManager;

        /// <summary>
        /// キャビネットのプロパティ定義管理クラス インスタンスへの
        /// アクセサです。
        /// </summary>
        private CDtCabinetPropertyItemsManager CabinetPropertyItemsManager
        {
            // Created on first access and reused for the selector's lifetime, so a selector that
            // never meets a matching node never builds this manager. The same pattern holds for
            // every accessor below.
            get
            {
                if (m_cabinetPropertyItemsManager == null)
                {
                    m_cabinetPropertyItemsManager = new CDtCabinetPropertyItemsManager();
                }
                return m_cabinetPropertyItemsManager;
            }
        }

        /// <summary>
        /// チェックアウトフォルダのプロパティ定義管理クラス インスタンスへの
        /// アクセサです。
        /// </summary>
        private CDtCheckoutFolderPropertyItemsManager CheckoutFolderPropertyItemsManager
        {
            // Reached only when list items are selected under a checkout folder node; with no list
            // selection, a checkout folder node clears the pane instead.
            get
            {
                if (m_checkoutFolderPropertyItemsManager == null)
                {
                    m_checkoutFolderPropertyItemsManager = new CDtCheckoutFolderPropertyItemsManager();
                }
                return m_checkoutFolderPropertyItemsManager;
            }
        }

        /// <summary>
        /// リサイクルビンのプロパティ定義管理クラス インスタンスへの
        /// アクセサです。
        /// </summary>
        private CDtRecycleBinPropertyItemsManager RecycleBinPropertyItemsManager
        {
            // Reached only from the file-list path; a recycle bin node with no list selection
            // clears the pane instead of using this manager.
            get
            {
                if (m_recycleBinPropertyItemsManager == null)
                {
                    m_recycleBinPropertyItemsManager = new CDtRecycleBinPropertyItemsManager();
                }
                return m_recycleBinPropertyItemsManager;
            }
        }

        /// <summary>
        /// カテゴリリサイクルビンのプロパティ定義管理クラス インスタンスへの
        /// アクセサです。
        /// </summary>
        private CDtCategoryRecycleBinPropertyItemsManager CategoryRecycleBinPropertyItemsManager
        {
            // Reached only from the file-list path; a category recycle bin node with no list
            // selection falls through to the cabinet manager.
            get
            {
                if (m_categoryRecycleBinPropertyItemsManager == null)
                {
                    m_categoryRecycleBinPropertyItemsManager = new CDtCategoryRecycleBinPropertyItemsManager();
                }
                return m_categoryRecycleBinPropertyItemsManager;
            }
        }

        /// <summary>
        /// カテゴリ検索アイテムのプロパティ定義管理クラス インスタンスへの
        /// アクセサです。
        /// </summary>
        private CDtCategorySearchItemPropertyItemsManager CategorySearchItemPropertyItemsManager
        {
            // Used only by SetPropertyPaneItemsControl, for a tree-selected category search item
            // of local or global type; UpdatePropertyPaneData never calls it.
            get
            {
                if (m_categorySearchItemPropertyItemsManager == null)
                {
                    m_categorySearchItemPropertyItemsManager = new CDtCategorySearchItemPropertyItemsManager();
                }
                return m_categorySearchItemPropertyItemsManager;
            }
        }

        /// <summary>
        /// ワーキングフォルダのプロパティ定義管理クラス インスタンスへの
        /// アクセサです。
        /// </summary>
        private CDtWorkingFolderPropertyItemsManager WorkingFodlerPropertyItemsManager
        {
            // Used only for file-list selections under a working folder; a working folder node
            // without list items clears the pane.
            get
            {
                if (m_workingFodlerPropertyItemsManager == null)
                {
                    m_workingFodlerPropertyItemsManager = new CDtWorkingFolderPropertyItemsManager();
                }
                return m_workingFodlerPropertyItemsManager;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        private CDtPropertyItemsSelector() { }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public CDtPropertyItemsSelector(CDtLogicViewModel i_logicViewModel)
        {
            // The view model is stored as given, including null. The public methods tolerate null
            // but endEditProperty does not, so endEditProperty is only called after those checks.
            m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// プロパティ入力表示アイテムを選択、設定します。
        /// </summary>
        public void SetPropertyPaneItemsControl()
        {
            // The parameterless form passes false, so any active property edit ends whenever the
            // pane is cleared or the new data cannot be edited.
            SetPropertyPaneItemsControl(false);
        }

        /// <summary>
        /// プロパティ入力表示アイテムを選択、設定します。
        /// </summary>
        /// <param name="i_isContinueEdit">継続フラグ</param>
        public void SetPropertyPaneItemsControl(bool i_isContinueEdit)
        {
            // 回避手段のため、null判定
		    if (m_logicViewModel == null)
            {
                // Without a view model there is no status to read or write, so the call does
                // nothing, not even clearing the pane.
                return;
            }

            // プロパティー取得対象データによってProperty項目生成クラスを分けます。
            if (m_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
            {
                // 選択された値で分岐
                CDtTreeItemViewModel selectedNode = m_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // ナビゲーションがnull、もしくは検索アイテムの場合
                CDtCabinet nodeCabinet = selectedNode.ViewItem as CDtCabinet;
                // Search items and fax-library cabinets get no property pane: editing is ended and
                // an empty pane is installed in place of the previous data.
                if (selectedNode == null
                    || selectedNode.ViewItem is CDtSearchItemWrapper
                    || (nodeCabinet != null && nodeCabinet.IsFaxLibrary))
                {
                    //編集モード終了
                    endEditProperty(i_isContinueEdit);
                    ClearPropertyPaneItemsControl();
                    return;
                }

                // ViewItemがnullはありえないと考えるが、nullチェックをしないと警告が出るため
                // 一応チェックしておく
                IDtViewItemInfo refNode = selectedNode.ViewItem;
                // A node without a view item gets the same end-edit-and-clear handling as an
                // unsupported node.
                if (refNode == null)
                {
                    //編集モード終了
                    endEditProperty(i_isContinueEdit);
                    ClearPropertyPaneItemsControl();
                    return;
                }

                // ファイルリストで選ばれているアイテム。
                IList<IDtViewItemInfo> selectedListItem = m_logicViewModel.Agent.Browser.Status.SelectedFileListItems;

                // Each cast yields null unless the view item is of that type. The results drive
                // both branches below, so adding a container kind means extending both the
                // file-list chain and the tree-only exclusions.
                CDtCheckoutFolder orchesCheckOutFolder = refNode as CDtCheckoutFolder;
                CDtRecycleBin orchesRecycleBin = refNode as CDtRecycleBin;
                CDtCategoryRecycleBin orchesCategoryRecycleBin = refNode as CDtCategoryRecycleBin;
                // カテゴリ検索アイテムのチェック
                CDtCategorySearchItemWrapper orchesCategorySearchItem = refNode as CDtCategorySearchItemWrapper;
                // ワーキングフォルダのチェック
                CDtWorkingFolder orchesWorkingFolder = refNode as CDtWorkingFolder;

                // 作成領域がFileListのときはリストで選ばれているもので切り替える
                if (selectedListItem != null
                    && selectedListItem.Count != 0
                    && !DtPaneType.Navigation.Equals(m_logicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    // File-list branch, taken when at least one list item is selected and the
                    // navigation pane is not current. Example: with two documents selected in a
                    // cabinet and focus in the file list, the cabinet manager receives the node
                    // and both items. With the same selection but focus on the navigation pane,
                    // the tree-only branch below describes the node itself.
                    CDtPropertyPaneData propertyPaneData = null;
                    // The first matching test wins. The category recycle bin test comes before the
                    // plain recycle bin test, so a node matching both casts takes the category
                    // manager. Only the cabinet-like case passes the tree node; the other managers
                    // receive null and work from the list items alone.
                    if (refNode is CDtCabinet
                        || refNode is CDtFolderItemWrapper
                        || refNode is CDtSite
                        || orchesCategorySearchItem != null)
                    {
                        // キャビネットと同じプロパティを使用
                        propertyPaneData = CabinetPropertyItemsManager.CreatePropertyPaneData(selectedNode, selectedListItem);
                    }
                    else if (orchesCheckOutFolder != null)
                    {
                        // チェックアウトフォルダーと同じプロパティを使用
                        // 設定する情報もチェックアウトと同じもの
                        propertyPaneData =
                            CheckoutFolderPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else if (orchesCategoryRecycleBin != null)
                    {
                        // カテゴリリサイクルビンの文書アイテム情報を使用
                        // 親カテゴリも変わると予想する
                        propertyPaneData =
                            CategoryRecycleBinPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else if (orchesRecycleBin != null)
                    {
                        // リサイクルビンの文書アイテム情報を使用
                        // 親キャビネットも変わると予想する
                        propertyPaneData =
                            RecycleBinPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else if (orchesWorkingFolder != null)
                    {
                        // ワーキングフォルダの文書アイテム情報を使用
                        propertyPaneData = WorkingFodlerPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else
                    {
                        //編集モード終了
                        endEditProperty(i_isContinueEdit);
                        ClearPropertyPaneItemsControl();
                        return;
                    }

                    // A manager returning null is handled like an unsupported node. When data
                    // exists but CanEdit is false, editing ends, yet the read-only data is still
                    // published below.
                    if (propertyPaneData != null)
                    {
                        // Updateが出来ないインスタンスの場合、編集を終了する
                        if (!propertyPaneData.CanEdit)
                        {
                            //編集モード終了
                            endEditProperty(i_isContinueEdit);
                        }

                        // これがItemsSourceとなる
                        propertyPaneData.ParentLocation = selectedNode.ViewItem.Address; // 親(IN    Nodeの取得)
                        // ParentLocation is the selected node's own address because the listed
                        // items sit inside that node; RootLocation comes from the tree's root
                        // node.
                        propertyPaneData.RootLocation = selectedNode.RootNode.ViewItem.Address; // ルート
                        // The logical root is optional. Without it, RootLibraryLocation keeps
                        // whatever value the manager left.
                        if (selectedNode.LogicalRootNode != null)
                        {
                            propertyPaneData.RootLibraryLocation = selectedNode.LogicalRootNode.ViewItem.Address; // ロジカルルート(ライブラリ)
                        }
                        // 表示番号の変更を通知するための設定
                        propertyPaneData.SetSelectedItemsList(selectedListItem as System.Collections.IList);
                        // Assigning to the status is the publish step. It is done last so the
                        // status receives the data only once its locations and item list are
                        // filled in.
                        m_logicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
                    }
                    else
                    {
                        //編集モード終了
                        endEditProperty(i_isContinueEdit);
                        ClearPropertyPaneItemsControl();
                    }
                }
                else
                {
                    // Tree-only branch. Without list items, checkout folders, recycle bins and
                    // working folders are given no pane and it is cleared. Category recycle bins
                    // are not in this test and continue to the cabinet manager below.
                    if (orchesCheckOutFolder != null 
                        || orchesRecycleBin != null
                        || orchesWorkingFolder != null)
                    {
                        //編集モード終了
                        endEditProperty(i_isContinueEdit);
                        ClearPropertyPaneItemsControl();
                        return;
                    }

                    // カテゴリ検索アイテムの場合
                    if (orchesCategorySearchItem != null)
                    {
                        // Category search items get their own manager, but only for the local and
                        // global search types. Any other type leaves the data null, which ends
                        // editing and clears the pane.
                        CDtPropertyPaneData propertyPaneData = null;
                        if (orchesCategorySearchItem.ViewItemInfoType == DtViewItemInfoType.CategoryLocalSearchItem
                            || orchesCategorySearchItem.ViewItemInfoType == DtViewItemInfoType.CategoryGlobalSearchItem)
                        {
                            propertyPaneData = CategorySearchItemPropertyItemsManager.CreatePropertyPaneData(null, refNode);
                        }

                        // 判定と設定
                        if (propertyPaneData != null)
                        {
                            // Updateが出来ないインスタンスの場合、編集を終了する
                            if (!propertyPaneData.CanEdit)
                            {
                                //編集モード終了
                                endEditProperty(i_isContinueEdit);
                            }
                            // 表示番号の変更を通知するための設定
                            propertyPaneData.SetSelectedItemsList(refNode);
                            // Here the selection list is the tree item itself rather than
                            // file-list items, and no parent, root or library locations are set,
                            // unlike the other publish paths.
                            m_logicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
                        }
                        else
                        {
                            //編集モード終了
                            endEditProperty(i_isContinueEdit);
                            ClearPropertyPaneItemsControl();
                        }
                    }
                    else
                    {
                        // ツリーで選択された区画
                        IDtRootItemInfo rootNode = refNode as IDtRootItemInfo;
                        // A root item that reports itself as not connected is not passed to a
                        // manager. The explicit cast throws InvalidCastException if a root item
                        // does not also implement IDtRootItemConnectInfo.
                        if (rootNode != null && !((IDtRootItemConnectInfo)rootNode).IsConnected)
                        {
                            //編集モード終了
                            endEditProperty(i_isContinueEdit);
                            ClearPropertyPaneItemsControl();
                            return;
                        }
                        // Any other tree node, including cabinets, folders, sites and category
                        // recycle bins, is described by the cabinet manager from the node itself
                        // rather than from list items.
                        CDtPropertyPaneData propertyPaneData = CabinetPropertyItemsManager.CreatePropertyPaneData(selectedNode, refNode);

                        // 親区画もしく親カテゴリを設定する
                        if (propertyPaneData != null)
                        {
                            // Updateが出来ないインスタンスの場合、編集を終了する
                            if (!propertyPaneData.CanEdit)
                            {
                                //編集モード終了
                                endEditProperty(i_isContinueEdit);
                            }
                            string parentItemLocation = null;

                            // On the tree-only path the node itself is the subject, so its parent
                            // is the node's tree parent. A node with no tree parent uses its
                            // RootNode's address, so ParentLocation and RootLocation then match.
                            if (selectedNode.ParentNode == null)
                            {
                                parentItemLocation = selectedNode.RootNode.ViewItem.Address;
                            }
                            else
                            {
                                parentItemLocation = selectedNode.ParentNode.ViewItem.Address;
                            }

                            // これがItemsSourceとなる
                            propertyPaneData.ParentLocation = parentItemLocation; // 親(IN    Nodeの取得)
                            propertyPaneData.RootLocation = selectedNode.RootNode.ViewItem.Address; // ルート
                            if (selectedNode.LogicalRootNode != null)
                            {
                                propertyPaneData.RootLibraryLocation = selectedNode.LogicalRootNode.ViewItem.Address; // ロジカルルート(ライブラリ)
                            }
                            // 表示番号の変更を通知するための設定
                            propertyPaneData.SetSelectedItemsList(refNode);
                            m_logicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
                        }
                        else
                        {
                            //編集モード終了
                            endEditProperty(i_isContinueEdit);
                            ClearPropertyPaneItemsControl();
                        }
                    }
                }
            }
            else
            {
                //編集モード終了
                endEditProperty(i_isContinueEdit);
                // No navigation node is selected, so editing ends and an empty pane replaces any
                // previous data.
                ClearPropertyPaneItemsControl();
            }
        }

        /// <summary>
        /// 編集を終了します。
        /// IsContinueEditがtrueの場合は編集を終了しません。
        /// </summary>
        /// <param name="i_isContinueEdit">継続フラグ</param>
        private void endEditProperty(bool i_isContinueEdit)
        {
            // 編集モードならば編集終了
            if (!i_isContinueEdit && m_logicViewModel.Agent.Browser.Status.IsEditProperty)
            {
                // Edit mode is switched off only when the caller did not ask to continue and an
                // edit is active. With i_isContinueEdit true the flag is never touched, so a
                // caller can rebuild the pane during an edit. m_logicViewModel is dereferenced
                // without a check, so callers must have tested it first.
                m_logicViewModel.Agent.Browser.Status.IsEditProperty = false;
            }
        }

        /// <summary>
        /// プロパティ入力表示データを更新します。
        /// </summary>
        public void UpdatePropertyPaneData()
        {
            // UpdatePropertyPaneData refreshes the pane for the current selection without ending
            // edits or clearing on failure. Each miss below simply returns and leaves the previous
            // PropertyPaneData in place.
            if (m_logicViewModel == null)
            {
                return;
            }

            if (m_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null)
            {
                // 選択された値で分岐
                CDtTreeItemViewModel selectedNode =
                    m_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // Unlike SetPropertyPaneItemsControl, there is no exclusion for search items or
                // fax-library cabinets here, so those nodes can reach the cabinet manager.
                if (selectedNode == null)
                {
                    return;
                }

                // ViewItemがnullはありえないと考えるが、nullチェックをしないと警告が出るため
                // 一応チェックしておく
                IDtViewItemInfo refNode = selectedNode.ViewItem;
                if (refNode == null)
                {
                    return;
                }

                // ファイルリストで選ばれているアイテム。
                IList<IDtViewItemInfo> selectedListItem =
                    m_logicViewModel.Agent.Browser.Status.SelectedFileListItems;

                // Category search items are not cast here. The file-list test checks their type
                // directly, and the tree-only branch sends them to the cabinet manager rather than
                // the category search manager.
                CDtCheckoutFolder orchesCheckOutFolder = refNode as CDtCheckoutFolder;
                CDtRecycleBin orchesRecycleBin = refNode as CDtRecycleBin;
                CDtCategoryRecycleBin orchesCategoryRecycleBin = refNode as CDtCategoryRecycleBin;
                // ワーキングフォルダのチェック
                CDtWorkingFolder orchesWorkingFolder = refNode as CDtWorkingFolder;

                // 作成領域がFileListのときはリストで選ばれているもので切り替える
                if (selectedListItem != null
                    && selectedListItem.Count != 0
                    && !DtPaneType.Navigation.Equals(m_logicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    // Same manager choice as in the file-list branch of
                    // SetPropertyPaneItemsControl, but CanEdit is not consulted and edit mode is
                    // left as it is.
                    CDtPropertyPaneData propertyPaneData = null;
                    if (refNode is CDtCabinet
                        || refNode is CDtFolderItemWrapper
                        || refNode is CDtSite
                        || refNode is CDtCategorySearchItemWrapper)
                    {
                        // キャビネットと同じプロパティを使用
                        propertyPaneData = CabinetPropertyItemsManager.CreatePropertyPaneData(selectedNode, selectedListItem);
                    }
                    else if (orchesCheckOutFolder != null)
                    {
                        // チェックアウトフォルダーと同じプロパティを使用
                        // 設定する情報もチェックアウトと同じもの
                        propertyPaneData =
                            CheckoutFolderPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else if (orchesCategoryRecycleBin != null)
                    {
                        // カテゴリリサイクルビンの文書アイテム情報を使用
                        // 親カテゴリも変わると予想する
                        propertyPaneData =
                            CategoryRecycleBinPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else if (orchesRecycleBin != null)
                    {
                        // リサイクルビンの文書アイテム情報を使用
                        // 親キャビネットも変わると予想する
                        propertyPaneData =
                            RecycleBinPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else if (orchesWorkingFolder != null)
                    {
                        // ワーキングフォルダの文書アイテム情報を使用
                        propertyPaneData = WorkingFodlerPropertyItemsManager.CreatePropertyPaneData(null, selectedListItem);
                    }
                    else
                    {
                        // An unsupported node returns without clearing, so the pane keeps showing
                        // the earlier data.
                        return;
                    }

                    // A null result is likewise ignored rather than replaced with an empty pane.
                    if (propertyPaneData != null)
                    {
                        // これがItemsSourceとなる
                        propertyPaneData.ParentLocation = selectedNode.ViewItem.Address; // 親(IN    Nodeの取得)
                        propertyPaneData.RootLocation = selectedNode.RootNode.ViewItem.Address; // ルート
                        if (selectedNode.LogicalRootNode != null)
                        {
                            propertyPaneData.RootLibraryLocation = selectedNode.LogicalRootNode.ViewItem.Address; // ロジカルルート(ライブラリ)
                        }
                        // 表示番号の変更を通知するための設定
                        propertyPaneData.SetSelectedItemsList(selectedListItem as System.Collections.IList);
                        m_logicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
                    }
                }
                else
                {
                    // Without list items these container kinds are skipped, leaving the existing
                    // pane data unchanged.
                    if (orchesCheckOutFolder != null || orchesRecycleBin != null
                        || orchesWorkingFolder != null)
                    {
                        return;
                    }

                    // Every other tree node goes to the cabinet manager, with no connection check
                    // on root items as SetPropertyPaneItemsControl makes.
                    CDtPropertyPaneData propertyPaneData = CabinetPropertyItemsManager.CreatePropertyPaneData(selectedNode, refNode);

                    // 親区画もしく親カテゴリを設定する
                    if (propertyPaneData != null)
                    {
                        string parentItemLocation = null;

                        // For a node with no tree parent, the parent falls back to the root's
                        // address, matching the tree-only path of SetPropertyPaneItemsControl.
                        if (selectedNode.ParentNode == null)
                        {
                            parentItemLocation = selectedNode.RootNode.ViewItem.Address;
                        }
                        else
                        {
                            parentItemLocation = selectedNode.ParentNode.ViewItem.Address;
                        }

                        // これがItemsSourceとなる
                        propertyPaneData.ParentLocation = parentItemLocation; // 親(IN    Nodeの取得)
                        propertyPaneData.RootLocation = selectedNode.RootNode.ViewItem.Address; // ルート
                        if (selectedNode.LogicalRootNode != null)
                        {
                            propertyPaneData.RootLibraryLocation = selectedNode.LogicalRootNode.ViewItem.Address; // ロジカルルート(ライブラリ)
                        }
                        // 表示番号の変更を通知するための設定
                        propertyPaneData.SetSelectedItemsList(refNode);
                        m_logicViewModel.Agent.Browser.Status.PropertyPaneData = propertyPaneData;
                    }
                }
            }
        }

        /// <summary>
        /// プロパティ入力表示アイテムをクリアします。
        /// </summary>
        public void ClearPropertyPaneItemsControl()
        {
            //回避手段
            if (m_logicViewModel == null)
            {
                // Without a view model nothing is cleared. Otherwise clearing installs a new empty
                // CDtPropertyPaneData rather than null, so readers of PropertyPaneData get no null
                // from this path.
                return;
            }
            //---- クリア
            m_logicViewModel.Agent.Browser.Status.PropertyPaneData = new CDtPropertyPaneData();
        }

        /// <summary>
        /// フォルダの定義順にソートしたファイルプロパティリストを返します。
        /// </summary>
        /// <param name="i_targetPropertyList">ソート元ファイルプロパティリスト</param>
        /// <returns>フォルダの定義順にソートされたファイルプロパティリスト</returns>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> SortFilePropertyList(IList<CDtItemProperty> i_targetPropertyList)
        {
            // Sorting is delegated to the cabinet manager whatever node is selected, so the
            // resulting order comes from that manager.
            return CabinetPropertyItemsManager.SortFilePropertyList(i_targetPropertyList);
        }
    }

    /// <summary>
    /// CDtPropertyPaneUserDefinedファイル管理クラス
    /// </summary>
    /// <remarks>
    /// CDtPropertyPaneのdll名、アイテムID、表示項目の取得を行います。
    /// </remarks>
    public class CDtPropertyPaneDisplayData
    {
        /// <summary>
        /// アセンブリ名
        /// </summary>
        private string m_assemblyName;
        /// <summary>
        /// アセンブリ名
        /// </summary>
        public string AssemblyName
        {
            get
            {
                // Stays null unless the constructor was given an XmlNode that has child nodes.
                return m_assemblyName;
            }
        }

        /// <summary>
        /// 入力表示される項目IDリストを取得します
        /// </summary>
        public IList<string> VisibilityPropertyIdList
        {
            get
            {
                // Returns the stored list itself, not a copy, so callers that change it change
                // this object's data.
                return m_visibilityPropertyIdList;
            }
        }
        /// <summary>
        /// Filled with every element's id attribute in document order, whatever its IsVisible
        /// value.
        /// </summary>
        private List<string> m_visibilityPropertyIdList = new List<string>();

        /// <summary>
        /// 入力表示されない項目リストを取得します
        /// </summary>
        public IList<string> InvisibilityPropertyIdList
        {
            get
            {
                return m_invisibilityPropertyIdList;
            }
        }
        private List<string> m_invisibilityPropertyIdList = new List<string>();

        /// <summary>
        /// プロパティ名辞書を取得します
        /// </summary>
        public Dictionary<string, string> PropertyNameDictionary
        {
            get
            {
                return m_propertyNameDictionary;
            }
        }
        /// <summary>
        /// Maps each property id to its propertyName attribute; only elements that carry
        /// propertyName get an entry.
        /// </summary>
        private Dictionary<string, string> m_propertyNameDictionary = new Dictionary<string, string>();

        /// <summary>
        /// 表示してあるプロパティのラベルの用語集IDのリスト
        /// </summary>
        public Dictionary<string, string> LabelGlossaryIdDictionary
        {
            get
            {
                return m_labelGlossaryIdDictionary;
            }
        }
        /// <summary>
        /// Maps each property id to a glossary id, filled from labelGlossary attributes and by
        /// SetLabelGlossaryId.
        /// </summary>
        private Dictionary<string, string> m_labelGlossaryIdDictionary = new Dictionary<string, string>();

        /// <summary>
        /// プロパティ詳細情報辞書
        /// </summary>
        public Dictionary<string, CDtPropertyDetailParameter> PropertyDetailParameterDictionary
        {
            get
            {
                return m_propertyDetailParameterDictionary;
            }
        }
        /// <summary>
        /// Holds one entry per parsed element, keyed by id, with its four parsed flags.
        /// </summary>
        private Dictionary<string, CDtPropertyDetailParameter> m_propertyDetailParameterDictionary = new Dictionary<string, CDtPropertyDetailParameter>();

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtPropertyPaneDisplayData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_assemblyName">アセンブリ名</param>
        /// <param name="i_itemSetNode">項目定義のノード</param>
        public CDtPropertyPaneDisplayData(string i_assemblyName, System.Xml.XPath.IXPathNavigable i_itemSetNode)
        {
            // Only an XmlNode is read. Any other IXPathNavigable, or null, yields an object with
            // empty collections and no assembly name.
            System.Xml.XmlNode itemSetNode = i_itemSetNode as System.Xml.XmlNode;

            if (itemSetNode != null && itemSetNode.HasChildNodes)
            {
                //アセンブリ名
                m_assemblyName = i_assemblyName;

                // 子要素を取る
                for (int childNodeIndex = 0; childNodeIndex < itemSetNode.ChildNodes.Count; childNodeIndex++)
                {
                    // ChildNodes also holds text and comment nodes, whose Attributes is null, so
                    // only elements are read.
                    System.Xml.XmlAttributeCollection attributes = itemSetNode.ChildNodes[childNodeIndex].Attributes;
                    if (attributes != null)
                    {
                        // Attribute lookup is case-sensitive: the flag attributes start with a
                        // capital letter while id, propertyName and labelGlossary do not.
                        System.Xml.XmlNode id = attributes.GetNamedItem("id");
                        System.Xml.XmlNode propertyTitle = attributes.GetNamedItem("propertyName");
                        System.Xml.XmlNode labelGlossary = attributes.GetNamedItem("labelGlossary");
                        System.Xml.XmlNode isRequired = attributes.GetNamedItem("IsRequired");
                        System.Xml.XmlNode isVisible = attributes.GetNamedItem("IsVisible");
                        System.Xml.XmlNode isSystemEditable = attributes.GetNamedItem("IsSystemEditable");
                        System.Xml.XmlNode isUserEditable = attributes.GetNamedItem("IsUserEditable");

                        string idAtt = string.Empty;
                        string titleAtt = string.Empty;
                        string glossaryAtt = string.Empty;
                        if (id != null)
                        {
                            idAtt = id.Value;
                            m_visibilityPropertyIdList.Add(idAtt);
                        }
                        if (propertyTitle != null)
                        {
                            titleAtt = propertyTitle.Value;
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // elements sharing an id stop construction at the first dictionary
                            // that sees the duplicate.
                            m_propertyNameDictionary.Add(idAtt, titleAtt);
                        }
                        if (labelGlossary != null)
                        {
                            glossaryAtt = labelGlossary.Value;
                            m_labelGlossaryIdDictionary.Add(idAtt, glossaryAtt);
                        }

                        bool isRequiredAtt = false;
                        bool isVisibleAtt = false;
                        bool isSystemEditableAtt = false;
                        bool isUserEditableAtt = false;
                        // Missing or empty flags take defaults: IsVisible defaults to true and the
                        // other three to false. Present values go through Convert.ToBoolean, which
                        // accepts only True or False in any letter case, with surrounding spaces
                        // allowed, and throws FormatException otherwise. For example,
                        // IsRequired="yes" fails.
                        if (isRequired == null || string.IsNullOrEmpty(isRequired.Value))
                        {
                            isRequiredAtt = false;
                        }
                        else
                        {
                            isRequiredAtt = System.Convert.ToBoolean(isRequired.Value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (isVisible == null || string.IsNullOrEmpty(isVisible.Value))
                        {
                            isVisibleAtt = true;
                        }
                        else
                        {
                            isVisibleAtt = System.Convert.ToBoolean(isVisible.Value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (isSystemEditable == null || string.IsNullOrEmpty(isSystemEditable.Value))
                        {
                            isSystemEditableAtt = false;
                        }
                        else
                        {
                            isSystemEditableAtt = System.Convert.ToBoolean(isSystemEditable.Value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (isUserEditable == null || string.IsNullOrEmpty(isUserEditable.Value))
                        {
                            isUserEditableAtt = false;
                        }
                        else
                        {
                            isUserEditableAtt = System.Convert.ToBoolean(isUserEditable.Value, System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // The detail entry is added for every element, including one without an id
                        // attribute, so this dictionary covers all parsed elements, while the name
                        // and glossary dictionaries only cover elements with those attributes.
                        m_propertyDetailParameterDictionary.Add(idAtt,
                            new CDtPropertyDetailParameter(isRequiredAtt, isVisibleAtt, isSystemEditableAtt, isUserEditableAtt));
                    }
                }
            }
        }

        /// <summary>
        /// プロパティのlabelGlossaryIdを登録する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_glossaryId">用語集のID</param>
        public void SetLabelGlossaryId(string i_propertyId, string i_glossaryId)
        {
            // プロパティーIDとglossaryIdをペアで格納
            m_labelGlossaryIdDictionary.Add(i_propertyId, i_glossaryId);
        }
    }

    /// <summary>
    /// プロパティ入力領域のユニークキー格納クラス
    /// </summary>
    public class CDtPropertyUniqueData
    {
        /// <summary>
        /// キャビネットのユニークキー格納クラス
        /// </summary>
        private CDtCabinetUniqueData m_cabinetUniqueData;

        /// <summary>
        /// パネルに表示するアイテムの種類
        /// </summary>
        private DtDisplayItemType m_displayItemType;

        /// <summary>
        /// キャビネットのユニークキー格納クラスを取得する
        /// </summary>
        public CDtCabinetUniqueData CabinetUniqueData
        {
            get
            {
                return m_cabinetUniqueData;
            }
        }

        /// <summary>
        /// パネルに表示するアイテムの種類を取得する
        /// </summary>
        public DtDisplayItemType DisplayItemType
        {
            get
            {
                return m_displayItemType;
            }
        }

        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        public CDtPropertyUniqueData()
        {
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_cabinetUniqueData">キャビネットのユニークキー格納クラス</param>
        /// <param name="i_displayItemType">表示するアイテムの種類</param>
        public CDtPropertyUniqueData(CDtCabinetUniqueData i_cabinetUniqueData, DtDisplayItemType i_displayItemType)
        {
            // Both values are set only here and exposed read-only. The default constructor leaves
            // the cabinet data null and the display type at its enum default.
            m_cabinetUniqueData = i_cabinetUniqueData;
            m_displayItemType = i_displayItemType;
        }
    }
}
