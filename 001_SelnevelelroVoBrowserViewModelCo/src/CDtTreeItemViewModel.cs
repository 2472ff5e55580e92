/*
 * Wraps one item model as a tree node. The node links to its parent and owns a child collection
 * and a file-list collection, both built over one item-info cache sized by the constructor's
 * maximum count. Expanding or selecting a node expands every ancestor, and emptying the child
 * collection collapses the node. A tri-state check value drives a folder exclusion scope.
 * SetIsChecked adjusts the requested value against the settings data, records changes made from
 * the UI, pushes the result down to the children, and then UpdateParentFolderItemCount re-derives
 * the ancestors. CrawlExcludeFolderItemCount sums excluded item counts recursively over the
 * children and raises a flag when the total may be incomplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Globalization;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ツリービューに対して、アイテムを提供するViewModel。
    /// 自分自身が作った子アイテムも持っています。
    /// </summary>
    public class CDtTreeItemViewModel : CDtViewModelBase, IDtTreeItem, IDtCommandArgs
    {
        #region 非公開メンバ変数
        /// <summary>
        /// ユーザ設定情報 Modelクラスへの参照
        /// </summary>
        private IDtViewItemInfo m_item = null;

        /// <summary>
        /// 親アイテムのViewModelクラスへの参照
        /// </summary>
        private CDtTreeItemViewModel m_parentNode = null;

        /// <summary>
        /// 子ItemのViewModelクラスのコレクション
        /// </summary>
        private CDtNavigationObservableCollection m_navigationObservableCollection = null;

        /// <summary>
        /// アイテム管理のためのModelクラスのコレクション最大件数
        /// </summary>
        private int m_maxItemsCount = 0;

        /// <summary>
        /// ファイルリストに配置されるツリーアイテムのコレクション
        /// </summary>
        private CDtFileListViewObservableCollection m_fileListViewObservableCollection = null;

        /// <summary>
        /// アイテム情報キャッシュ。
        /// </summary>
        private volatile CDtViewItemInfoList m_viewItemInfoList = null;

        /// <summary>
        /// このアイテムがドロップ先として許可されているか、否かを管理する。
        /// </summary>
        private bool m_allowDrop = false;

        /// <summary>
        /// このアイテムが選択されているか否かを管理する変数。
        /// </summary>
        private bool m_isSelected = false;

        /// <summary>
        /// ディレクトリの階層数。
        /// </summary>
        private int m_tierCount = 0;

        /// <summary>
        /// ディレクトリの最大階層数。
        /// </summary>
        private int m_maxTierCount = 50;

        /// <summary>
        /// フォルダ管理の機能範囲対象アイテム数からの除外情報を管理する変数（主に飾り表示制御用）
        /// </summary>
        private System.Windows.Visibility m_checkBoxVisibility = System.Windows.Visibility.Collapsed;

        #region 20120731_二重ページ_キャレットブラウズ対応

        /// <summary>
        /// このアイテムが選択されているか否かを管理する変数。(External)
        /// </summary>
        private bool m_isSelectedWithIn = false;

        #endregion//20120731_二重ページ_キャレットブラウズ対応

        /// <summary>
        /// キャッシュ情報更新対象か否かを管理するフラグ。
        /// </summary>
        private bool m_isUpdateCache;

        #region FinderBrowser対応(SP-001)

        /// <summary>
        ///  アイテム数を表示しないフォルダ除外の機能範囲外アイテム数取得フラグ。
        /// </summary>
        private bool m_isCrawlExcludeFolderItemCountNotFound = false;

        #endregion

        #region 固有_機能拡張(2019/01) クロール対象範囲設定

        /// <summary>
        /// ツリーボックスのステータス
        /// </summary>
        private bool? m_isChecked = true;
        #endregion//固有_機能拡張(2019/01) クロール対象範囲設定
        #endregion//非公開メンバ変数

        #region 公開プロパティ

        /// <summary>
        /// 内部で保持しているアイテム情報。
        /// </summary>
        public IDtViewItemInfo ViewItem
        {
            get
            {
                return m_item;
            }
            set
            {
                m_item = value;
            }
        }

        /// <summary>
        /// このアイテムが所属するツリーのルートアイテム。
        /// </summary>
        public CDtTreeItemViewModel RootNode
        {
            get;
            set;
        }

        /// <summary>
        /// このアイテムが所属するツリーのルートアイテムのうち実体のあるルートアイテム。
        /// 仮想フォルダの場合、そのフォルダに含まれる実体のあるフォルダが検索対象になるので必要。
        /// </summary>
        public CDtTreeItemViewModel LogicalRootNode
        {
            get;
            set;
        }

        /// <summary>
        /// 親アイテムのViewModelクラス。
        /// </summary>
        public CDtTreeItemViewModel ParentNode
        {
            get
            {
                return m_parentNode;
            }
        }

        /// <summary>
        /// 自種アイテムのModelのコレクション。
        /// </summary>
        public CDtNavigationObservableCollection ChildNodes
        {
            get
            {
                return m_navigationObservableCollection;
            }
        }

        /// <summary>
        /// アイテム管理のためのModelクラスのコレクション最大件数
        /// </summary>
        public int FileListItemsMaxCount
        {
            get
            {
                return m_maxItemsCount;
            }
        }

        /// <summary>
        /// ファイルリストに配置されるツリーアイテムのコレクション
        /// </summary>
        public CDtFileListViewObservableCollection FileListItems
        {
            get
            {
                return m_fileListViewObservableCollection;
            }
        }

        /// <summary>
        /// アイテム情報キャッシュ
        /// </summary>
        public CDtViewItemInfoList CacheItems
        {
            get
            {
                return m_viewItemInfoList;
            }
        }

        /// <summary>
        /// このアイテムがドロップ先として許可されているか、否かを返却する。
        /// </summary>
        public bool AllowDrop
        {
            get
            {
                return m_allowDrop;
            }
            set
            {
                m_allowDrop = value;
            }
        }

        /// <summary>
        /// ツリー管理に利用するフラグ。
        /// このアイテム以下を展開するか否かを管理。
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                // Reads the state straight from the model, so ViewItem must be set before this is
                // read. The constructors that take no item leave it null.
                return ViewItem.IsExpanded;
            }
            set
            {
                {
                    #region 21-033_DMSツリー再描画制御

                    // Only a request to expand goes through these checks. A request to collapse
                    // goes straight to storing the value.
                    if (value)
                    {
                        if (!HasItems)
                        {
                            // A childless node whose item does not ask for a visible expand icon
                            // is forced back to collapsed, and the change is notified so the view
                            // drops its expanded state. Items that keep the icon fall through and
                            // expand even with no children.
                            if (!ViewItem.IsVisibleExpandIconDependentItem)
                            {//子要素であり且つ親要素がDMS（階層表示型条件(IsVisibleExpandIconDependentItemで判定)以外）の場合は表示有りｘ子要素無し→展開アイコン非表示
                                ViewItem.IsExpanded = false;

                                NotifyPropertyChanged("IsExpanded");

                                return;
                            }
                            //else表示有り且つ子要素無し→下のコードで展開する。(DMSのみ．DMSサーバ切断後にDMS配下が展開アイコン非表示になる問題への対応)
                        }

                        // 配下のBrowsingItemを展開したら、親も展開しておく。
                        if (ParentNode != null)
                        {
                            // Assigning the parent's IsExpanded runs this same setter one level
                            // up, so every ancestor up to the top of the chain becomes expanded.
                            ParentNode.IsExpanded = true;
                        }
                    }

                    #endregion//21-033_DMSツリー再描画制御

                    //本クラスで保持するModelクラスの展開状態を左記の通り更新。IsExpandeの更新でうごかしたいから必要。
                    ViewItem.IsExpanded = value;

                    // After the view model's own notification, the model raises
                    // NavigationImageSource so bindings on that property read it again after the
                    // state change.
                    NotifyPropertyChanged("IsExpanded");

                    //Modelから派生して更新通知を出す。
                    ViewItem.NotifyPropertyChanged("NavigationImageSource");
                }
            }
        }

        /// <summary>
        /// ツリー管理に利用するフラグ。
        /// 本アイテムが選択状態にあるか否かを管理。
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }
            set
            {
                // 選択させるアイテムの親が展開されていないなら、展開させる
                if (value && ParentNode != null && ParentNode.IsExpanded == false)
                {
                    // This goes through the parent's IsExpanded setter, which expands the parent's
                    // ancestors in turn, so the selected node can be reached in the tree.
                    ParentNode.IsExpanded = true;
                }

                m_isSelected = value;

                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 保持しているModelのコレクションにアイテムが存在するか。
        /// </summary>
        public bool HasItems
        {
            get
            {
                // False when the child collection is null or empty.
                return ChildNodes != null && ChildNodes.Count > 0;
            }
        }

        #region 20120731_ディレクトリ階層制限機能対応

        /// <summary>
        /// アイテムが存在している階層数。
        /// </summary>
        public int TierCount
        {
            get
            {
                // Zero marks a depth not yet computed. The first read starts at 1 for this node
                // and adds one per ancestor, so a node with no parent has tier 1 and its child
                // tier 2. The result is cached and never recomputed.
                if (m_tierCount == 0)
                {
                    m_tierCount = 1;
                    countDirectoryItemTier(this);
                }
                return m_tierCount;
            }
        }

        /// <summary>
        /// 最大階層数。
        /// </summary>
        public int MaxTierCount
        {
            get
            {
                return m_maxTierCount;
            }
        }

        #endregion//20120731_ディレクトリ階層制限機能対応

        #region 20120731_二重ページ_キャレットブラウズ対応

        /// <summary>
        /// ツリー管理に利用するフラグ。
        /// 本アイテムに属するパスがキャレットブラウズ機能で選択されたか否かを管理。
        /// </summary>
        public bool IsSelectedWithIn
        {
            get
            {
                // The getter copies the parent's visibility into each node, so this branch
                // delegates upward until a node without a parent returns its own stored flag.
                if (Visibility.Visible.Equals(this.CheckBoxVisibility))
                {//機能範囲外アイテム数表示対象フォルダ
                    if (this.ParentNode != null)
                    {
                        return this.ParentNode.IsSelectedWithIn;
                    }
                    else//表示アイテムはルートフォルダなので自フォルダの結果を返却
                    {
                        return m_isSelectedWithIn;
                    }
                }
                else
                {
                    // Otherwise nodes deeper than tier 2 delegate to the parent. A tier-4 node
                    // asks tier 3, which asks tier 2, which returns its own flag. Nodes at tier 1
                    // or 2 return their own flag.
                    if (this.ParentNode != null && this.TierCount > 2/*クラウド階層余白対策*/)
                    {
                        //表示アイテムはサブフォルダなので親フォルダの結果を返却
                        return this.ParentNode.IsSelectedWithIn;
                    }
                    else
                    {//表示アイテムはルートフォルダ直下なので自フォルダの結果を返却
                        return m_isSelectedWithIn;
                    }
                }
            }
            set
            {
                // Stored on this node only. Reads on deeper nodes may return an ancestor's value
                // instead of the one set here.
                m_isSelectedWithIn = value;
            }
        }
        #endregion//20120731_二重ページ_キャレットブラウズ対応

        #region 20120731_ディレクトリ階層制限機能対応

        /// <summary>
        /// 最大階層数を超えているか
        /// </summary>
        /// <returns>true:フォルダの最大階層数を超えている false:まだ階層数に余裕がある</returns>
        public bool IsOverMaxTierCount()
        {
            // Counting starts at 1 for a node without a parent, so with the default limit of 50 a
            // node is over the limit at tier 51 and below.
            if (this.TierCount > this.MaxTierCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion//20120731_ディレクトリ階層制限機能対応

        /// <summary>
        /// アイテムキャッシュ更新フラグを取得。
        /// </summary>
        internal bool IsUpdateCache
        {
            get
            {
                return m_isUpdateCache;
            }
        }

        #region FinderBrowser対応(SP-001)

        /// <summary>
        /// ツリーボックスデータ
        /// </summary>
        public CDtDBManagerCrawlScopeSettingDialogData DBManagerCrawlScopeSettingDialogData
        {
            get;
            set;
        }

        /// <summary>
        /// フォルダ管理の機能範囲対象アイテム数
        /// </summary>
        public int CrawlExcludeFolderItemCount
        {
            get
            {
                int count_all = 0; //機能範囲外アイテム数合計値

                // With no settings data the result is 0 and the not-found flag is left untouched.
                if (this.DBManagerCrawlScopeSettingDialogData == null)
                {
                    return count_all;
                }

                bool isSubtractionError = false;  //アイテム数差分取得フラグ

                //自制御が初期表示除外状態である場合、フォルダ内アイテム取得処理が発生しない為、
                //各フォルダが保有するアイテム数で加算アルゴリズムを開始するならエラーとなる。
                //由の１対策の為、自制御の初期表示除外状態をアイテム数除外の場合は
                //取得値が不正の為、その可能性がある旨フラグを立てる。
                if (!this.DBManagerCrawlScopeSettingDialogData.CheckInitialCrawlExcludeFolderON(this.ViewItem.Address, this.RootNode.ViewItem.Address))
                {
                    // When CheckInitialCrawlExcludeFolderON returns false for this folder, the sum
                    // is marked as possibly incomplete. ViewItem and RootNode must both be set
                    // here.
                    isSubtractionError = true;
                }

                // An unchecked child adds its model's own ItemCount. A checked or indeterminate
                // child adds its recursive exclusion count, unless it is marked as initially
                // excluded, in which case it only raises the flag.
                foreach (CDtTreeItemViewModel item in this.ChildNodes)
                {
                    if (item != null)
                    {
                        bool isValid = true;
                        // The null (indeterminate) state is handled like true here.
                        if (item.IsChecked.HasValue)
                        {
                            if (!item.IsChecked.Value)
                            {
                                isValid = false;
                            }
                        }

                        if(isValid)
                        {
                            if (item.IsInitialCrawlExcludeFolder)
                            {
                              //前回承認しているフォルダ除外情報はアイテム取得対象の為、
                              //フォルダ除外情報のアイテム数加算はせず、アイテム数差分取得フラグのみ立てる。
                                isSubtractionError = true;
                            }
                            else
                            {
                                // Reading the child's count also refreshes that child's not-found
                                // flag, which is tested just below.
                                count_all += item.CrawlExcludeFolderItemCount;

                                //子供が機能範囲外？
                                if (item.IsCrawlExcludeFolderItemCountNotFound)
                                {
                                    // This branch runs only when the child's flag is true, so it
                                    // can only turn the flag on.
                                    isSubtractionError = item.IsCrawlExcludeFolderItemCountNotFound;
                                }
                            }
                        }
                        else
                        {
                            // An ItemCount of -1 or lower is treated as unknown and adds nothing.
                            if (item.ViewItem != null && item.ViewItem.ItemCount > -1)
                            {
                                //除外指定の子供のアイテム数を取得
                                count_all += item.ViewItem.ItemCount;
                            }
                        }
                    }
                }

                //合計値が自フォルダのアイテム数を超える場合は、自フォルダのアイテム数に丸める。
                if (this.ViewItem != null && this.ViewItem.ItemCount > -1 && count_all > this.ViewItem.ItemCount)
                {
                    // Clamping example: children summing to 12 under a folder whose ItemCount is
                    // 10 yield 10. An unknown own count (-1) leaves the sum unclamped.
                    count_all = this.ViewItem.ItemCount;
                }

                // Reading the count has a side effect. It sets the not-found flag and raises a
                // notification for it, so bindings that read the count also refresh the flag.
                this.IsCrawlExcludeFolderItemCountNotFound = isSubtractionError;

                return count_all;
            }
        }

        /// <summary>
        /// フォルダ管理の機能範囲外アイテム数取得フラグ
        /// </summary>
        public bool IsCrawlExcludeFolderItemCountNotFound
        {
            get
            {
                return m_isCrawlExcludeFolderItemCountNotFound;
            }
            set
            {
                if (m_isCrawlExcludeFolderItemCountNotFound != value)
                {
                    m_isCrawlExcludeFolderItemCountNotFound = value;
                }
                // The notification fires on every assignment, even when the value is unchanged, so
                // each read of the count raises it.
                NotifyPropertyChanged("IsCrawlExcludeFolderItemCountNotFound");
            }
        }

        /// <summary>
        /// フォルダの除外前回承認状態
        /// </summary>
        public bool IsInitialCrawlExcludeFolder
        {
            //概要:前回ボタンを除外指定した場合は初期表示時にフォルダ内アイテムをカウント取得(リスト表示させる)をせず、
            //表示時の各フォルダが所持するアイテム数(フォルダ風のアイテムが所持する数)を処理で加算することでカウントを取得可能となる。
            get;
            set;
        }
        #endregion
        #region 固有_機能拡張(2019/01)

        #region クロール対象範囲設定

        /// <summary>
        /// ツリーボックスのステータス
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                return m_isChecked;
            }
            set
            {
                // Assignments from bindings take the full path: update the children, re-derive the
                // ancestors, and treat the change as a user action, with messages and recorded
                // settings.
                SetIsChecked(value, true, true, true);
            }
        }

        /// <summary>
        /// ツリーボックスのステータスを制御する。
        /// </summary>
        /// <param name="value">更新値</param>
        /// <param name="i_updateSubFolder">配下フォルダも更新するか</param>
        /// <param name="i_updateParentFolder">親フォルダも更新するか</param>
        /// <param name="i_uiTrigger">UI操作による更新か</param>
        public void SetIsChecked(bool? value, bool i_updateSubFolder, bool i_updateParentFolder, bool i_uiTrigger)
        {
            // Without settings data the check state cannot change, and the call is ignored.
            if (this.DBManagerCrawlScopeSettingDialogData == null)
            {
                return;
            }

            bool? local_isChecked = value;
            // An unchecked parent forces false whatever the requested value. An indeterminate
            // parent places no limit. For user actions a message box reports the refusal.
            if (ParentNode != null && ParentNode.IsChecked != null)
            {
                //上のフォルダがチェック対象外の場合は操作不能とする。
                if (!ParentNode.IsChecked.Value)
                {
                    local_isChecked = false;

                    if(i_uiTrigger)
                    { 
                        string errorId = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
                        CDtMessageData mesDat = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0301", errorId);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.DBManagerCrawlScopeSettingDialogData.OwnerWindow, mesDat);
                    }
                }
            }

            // A checked or indeterminate request becomes false when
            // CheckCawlExcludeFolderCancelable returns false for this folder.
            if( local_isChecked == null || local_isChecked == true)
            {
                //除外を解除できないフォルダなら除外状態とする。
                if (!this.DBManagerCrawlScopeSettingDialogData.CheckCawlExcludeFolderCancelable(this.ViewItem.Address, this.RootNode.ViewItem.Address))
                {
                    local_isChecked = false;

                    if (i_uiTrigger)
                    {
                        string errorId = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                        CDtMessageData mesDat = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0302", errorId);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.DBManagerCrawlScopeSettingDialogData.OwnerWindow, mesDat);
                    }
                }
            }

            // A value still true becomes null (indeterminate) when the settings report an excluded
            // folder below this one. Example: true is requested, the parent is checked and the
            // exclusion is cancelable, but a subfolder is excluded, so null is stored.
            if (local_isChecked != null && local_isChecked == true)
            {
                if (this.DBManagerCrawlScopeSettingDialogData.CheckSubFolderCawlExclude(this.ViewItem.Address, this.RootNode.ViewItem.Address))
                {
                    local_isChecked = null;
                }
            }

            // Nothing below runs when the derived state equals the current one. This ends the
            // mutual calls between the child update and the parent update.
            if (m_isChecked != local_isChecked)
            {
                m_isChecked = local_isChecked;
                // Only user actions change the settings. False adds this address as a user
                // exclusion, while true or null removes it.
                if (i_uiTrigger)
                {
                    if (m_isChecked != null && !m_isChecked.Value)
                    {
                        this.DBManagerCrawlScopeSettingDialogData.AddUserSettingCrawlExcludeFolder(ViewItem.Address, true, this.RootNode.ViewItem.Address);
                    }
                    else
                    {
                        this.DBManagerCrawlScopeSettingDialogData.RemoveUserSettingCrawlExcludeFolder(ViewItem.Address, this.RootNode.ViewItem.Address);
                    }                    
                }                

                if (i_updateSubFolder)
                {
                    //配下フォルダの状態を更新する
                    foreach (CDtTreeItemViewModel item in ChildNodes)
                    {
                        // Each child gets true unless this node is now false or the child's own
                        // address is a user exclusion. The child applies its own rules again,
                        // updates its own children but not its parent, and shows no messages.
                        bool? valueCopy = true;
                        //自身が除外状態なら配下も除外、ユーザ設定で除外されているフォルダも除外とする。
                        if (m_isChecked != null && !m_isChecked.Value)
                        {
                            valueCopy = false;
                        }
                        else if (DBManagerCrawlScopeSettingDialogData.ContainsUserSettingCrawlExcludeFolderList(item.ViewItem.Address, item.RootNode.ViewItem.Address))
                        {
                            valueCopy = false;
                        }

                        item.SetIsChecked(valueCopy, true, false, false);
                    }
                }

                NotifyPropertyChanged("IsChecked");
                // This node's count depends on its children's check states, which may just have
                // changed.
                NotifyPropertyChanged("CrawlExcludeFolderItemCount");

                if (i_updateParentFolder)
                {
                 // Ancestors are re-derived only after this node and its subtree are settled.
                 UpdateParentFolderItemCount(false);
                }
            }
        }

        /// <summary>
        /// 自アイテム数及び親フォルダ以下で機能範囲対象アイテム件数が更新されていることを更新通知する。
        /// </summary>
        /// <param name="i_updated">更新済みか</param>
        public void UpdateParentFolderItemCount(bool i_updated)
        {
            if (this.DBManagerCrawlScopeSettingDialogData == null)
            {
                return;
            }

            // Passing true makes the call do nothing after the settings check.
            if (i_updated)
            {
                return;
            }

            if (this.ParentNode != null)
            {
                // The recursion reaches the top of the parent chain first. Each level then
                // notifies its count and re-derives its own parent's check state on the way back,
                // from the top down.
                ParentNode.UpdateParentFolderItemCount(false);
                NotifyPropertyChanged("CrawlExcludeFolderItemCount");

                // The parent's address, with a separator appended, is checked for excluded
                // subfolders. Any excluded subfolder makes the parent indeterminate, otherwise
                // true is requested. SetIsChecked still applies its own rules, so an unchecked
                // grandparent forces false.
                string address = CDtBrowserPathUtility.ConcatSeparator(this.ParentNode.ViewItem.Address);

                bool? isOn = true;
                if (this.DBManagerCrawlScopeSettingDialogData.CheckSubFolderCawlExclude(address, this.RootNode.ViewItem.Address))
                {
                    isOn = null;//配下に除外フォルダがある場合は中間状態とする。
                }
                ParentNode.SetIsChecked(isOn, false, false, false);
            }
            else if (RootNode != null)
            {
                // For a node with no parent but a RootNode, this call passes true and so does
                // nothing. The root's check state is then re-derived unless this node is the root
                // itself.
                RootNode.UpdateParentFolderItemCount(true);
                NotifyPropertyChanged("CrawlExcludeFolderItemCount");

                if (this != RootNode)
                {
                    string address = CDtBrowserPathUtility.ConcatSeparator(this.RootNode.ViewItem.Address);

                    bool? isOn = true;
                    if (this.DBManagerCrawlScopeSettingDialogData.CheckSubFolderCawlExclude(address, this.RootNode.ViewItem.Address))
                    {
                        isOn = null;//配下に除外フォルダがある場合は中間状態とする。
                    }

                    RootNode.SetIsChecked(isOn, false, false, false);
                }
            }
        }

        #region 固有_機能拡張(2019/02) フォルダ管理の機能範囲対象アイテム数からの除外

        /// <summary>
        /// フォルダ管理の機能範囲対象アイテム数からの除外情報を管理する変数（主に飾り表示制御用）
        /// </summary>
        public System.Windows.Visibility CheckBoxVisibility
        {
            get
            {
                if (m_parentNode != null)
                {
                    // Each read copies the parent's visibility into this node through the setter,
                    // so the value flows down from the top node and is notified when it changes.
                    this.CheckBoxVisibility = m_parentNode.CheckBoxVisibility;
                }

                return m_checkBoxVisibility;
            }
            set
            {
                if (m_checkBoxVisibility != value)
                {
                    m_checkBoxVisibility = value;
                    NotifyPropertyChanged("CheckBoxVisibility");
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 親インスタンスを返却する。
        /// </summary>
        public IDtTreeItem Parent
        {
            get
            {
                return ParentNode;
            }
        }

        /// <summary>
        /// 子どもインスタンスのリストを返却する。
        /// </summary>
        public IList<IDtTreeItem> Children
        {
            get
            {
                // Builds a new list on each call, so changes to the returned list do not reach
                // ChildNodes.
                return ChildNodes.Cast<IDtTreeItem>().ToList();
            }
        }
        #endregion//固有_機能拡張(2019/01) クロール対象範囲設定

        #endregion //公開プロパティ

        #region コンストラクタ
        //==================================================================
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        //==================================================================
        
        public CDtTreeItemViewModel(int i_childItemsMaxCount, DtBrowserType i_browserType)
            : this(false, i_childItemsMaxCount, i_browserType)
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtTreeItemViewModel(int i_childItemsMaxCount, DtBrowserType i_browserType, bool i_isUpdateCache)
            : this(false, i_childItemsMaxCount, i_browserType)
        {
            // The cache-update flag is set after the chained constructor has built the
            // collections.
            m_isUpdateCache = i_isUpdateCache;
        }

        /// <summary>
        /// コンストラクタ。
        /// <para>■ドラグ＆ドロップ使用可否をパラメータ指定有り</para>
        /// </summary>
        private CDtTreeItemViewModel(bool i_allowDrop, int i_childItemsMaxCount, DtBrowserType i_browserType)
        {
            m_maxItemsCount = i_childItemsMaxCount;
            // Both collections below are built over this one list, limited by the maximum count
            // and the browser type.
            m_viewItemInfoList = new CDtViewItemInfoList(i_childItemsMaxCount, i_browserType);

            m_navigationObservableCollection = new CDtNavigationObservableCollection(m_viewItemInfoList);
            // The handler collapses the node whenever the child collection ends up empty.
            m_navigationObservableCollection.CollectionChanged += navigationCollectionChanged;

            m_fileListViewObservableCollection = new CDtFileListViewObservableCollection(m_viewItemInfoList);

            // 自分自信のドロップ登録状況を保持しておいてもらう。
            AllowDrop = i_allowDrop;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtTreeItemViewModel(CDtTreeItemViewModel i_parentFolder, IDtViewItemInfo i_item, bool i_allowDrop, int i_childItemsMaxCount, DtBrowserType i_browserType)
            : this(i_allowDrop, i_childItemsMaxCount, i_browserType)
        {
            // The parent link is set only here, since ParentNode has no setter, so the tier depth
            // cached later matches the chain.
            m_parentNode = i_parentFolder;
            m_item = i_item;
            if (i_item != null)
            {
                // The cache list takes the item's info type. With a null item it keeps its
                // default.
                m_viewItemInfoList.ViewItemInfoType = i_item.ViewItemInfoType;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtTreeItemViewModel(CDtTreeItemViewModel i_parentFolder, IDtViewItemInfo i_item, bool i_allowDrop, int i_childItemsMaxCount, DtBrowserType i_browserType, bool i_isUpdateCache)
            : this(i_parentFolder, i_item, i_allowDrop, i_childItemsMaxCount, i_browserType)
        {
            m_isUpdateCache = i_isUpdateCache;
        }
        #endregion//コンストラクタ

        #region 公開メソッド

        /// <summary>
        /// 本インスタンスが保持する全プロパティを更新通知する。
        /// 配下のアイテムも更新通知する。
        /// </summary>
        public void AllPropertyChanged(string i_propertyName)
        {
            // Raises only the given property name, first on this node and then recursively on
            // every descendant.
            base.NotifyPropertyChanged(i_propertyName);

            if (HasItems)
            {
                foreach (CDtTreeItemViewModel item in ChildNodes)
                {
                    item.AllPropertyChanged(i_propertyName);
                }
            }
        }

        /// <summary>
        /// デバッグ用ダンプ。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (m_item != null)
            {
                // Formatted with the invariant culture, so the debug text does not vary with the
                // user's locale.
                return String.Format(CultureInfo.InvariantCulture,
                    "Name={0} base:{1}", m_item.DisplayFileLeafName, base.ToString());
            }
            return base.ToString();
        }

        /// <summary>
        /// コマンド引数出力用文字列取得関数群
        /// </summary>
        /// <returns></returns>
        public string ToCommandLogString()
        {
            // Logs a hash of the item's address, not the address itself. A null item passes null
            // to GetHashString.
            return CIwLogger.GetHashString(m_item == null ? null : m_item.Address);
        }
        #endregion//公開メソッド

        #region 20120731_ディレクトリ階層制限機能対応関数

        /// <summary>
        /// このアイテムが含まれているフォルダの階層数を数える
        /// </summary>
        /// <param name="target">対象クラス</param>
        private void countDirectoryItemTier(CDtTreeItemViewModel target)
        {
            // Adds one to this instance's counter per ancestor, walking up until a node has no
            // parent. The counter belongs to the instance that started the walk, not to target.
            if (target.ParentNode != null)
            {
                m_tierCount++;
                countDirectoryItemTier(target.ParentNode);
            }
        }

        #endregion//20120731_ディレクトリ階層制限機能対応関数

        #region 非公開メソッド
        /// <summary>
        /// ナビゲーションコレクション変更時の通知処理。
        /// アイテム件数が0件ならば、IsExpandedをFalseへ。
        /// </summary>
        private void navigationCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The false assignment skips the expand checks in the setter and notifies the view, so
            // an emptied node does not stay expanded.
            if(!HasItems && IsExpanded)
            {
                //Itemが無いならNodeがExpandedは問題
                IsExpanded = false;
            }
        }
        #endregion//非公開メソッド
    }
}
