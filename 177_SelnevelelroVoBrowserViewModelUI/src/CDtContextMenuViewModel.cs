/*
 * Provides one browser window's WPF context menus and keeps its ribbon's context and modal tabs in
 * step with the browser state. Each menu is created on first read and filled by CDtMenuItemCreater
 * from an XML root node of the owner view model's ContextMenuXmlDocument; the file-list menus are
 * refilled on the window dispatcher whenever Status raises InvalidCommandIds. Property-change
 * events from Status and from the main window drive the tab changes: helper methods add or remove
 * IDs in Status.ContextTabIds or Status.ModalTabIds and collect every changed ID in a notify list,
 * which notifyRibbonTab then applies to the ribbon in one pass. When the main window hides, the
 * registered context tab IDs and the selected one are stashed in two fields and restored when it
 * shows again. The constructor subscribes to both events and Dispose detaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.XPath;

//ERROR HANDLER
using Selnevel.elroVo.Library.UI;

//UI
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

//Data
using Selnevel.elroVo.CommonUI.MVVMToolKit;                  //viewmodel

using Selnevel.elroVo.CommonUI.Controls.Ribbon;              //ribbon

/*Others*/
using Selnevel.elroVo.Browser.ViewModel.Common;             //Browser - TreeItem

using Selnevel.elroVo.Browser.Common;                        //Browser - Common


namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Defines the DtContextMenuViewModel class.
    /// コンテキストメニュービューモデルクラスの定義。
    /// </summary>
    public class CDtContextMenuViewModel : CDtUIViewModelBase, IDisposable
    {
        #region Field

        #region Context Menu

        #region Navigation

        /// <summary>
        /// Unselect context menu
        /// 未選択時のメニュー
        /// </summary>
        private ContextMenu m_naviUnselectContextMenu = null;
        /// <summary>
        /// Cabinet can connect context menu
        /// 接続ユーザーキャビネットのメニュー
        /// </summary>
        private ContextMenu m_naviCabinetCanConnectContextMenu = null;
        /// <summary>
        /// Cabinet context menu
        /// ユーザーキャビネットのメニュー
        /// </summary>
        private ContextMenu m_naviCabinetContextMenu = null;
        /// <summary>
        /// Site context menu
        /// サイトのメニュー
        /// </summary>
        private ContextMenu m_naviSiteContextMenu = null;
        /// <summary>
        /// Recycle bin context menu
        /// ごみ箱のメニュー
        /// </summary>
        private ContextMenu m_naviRecycleBinContextMenu = null;
        /// <summary>
        /// Folder context menu
        /// フォルダのメニュー
        /// </summary>
        private ContextMenu m_naviFolderContextMenu = null;
        /// <summary>
        /// Checkout folder context menu
        /// チェックアウトフォルダのメニュー
        /// </summary>
        private ContextMenu m_naviCheckoutFolderContextMenu = null;
        /// <summary>
        /// FaxLibrary context menu
        /// FAXライブラリのメニュー
        /// </summary>
        private ContextMenu m_naviFaxLibraryContextMenu = null;
        /// <summary>
        /// SearchItem context menu
        /// 保存した検索アイテムメニュー
        /// </summary>
        private ContextMenu m_naviSearchItemContextMenu = null;
        /// <summary>
        /// Category can connect context menu
        /// 接続分類フォルダのメニュー
        /// </summary>
        private ContextMenu m_naviCategoryCanConnectContextMenu = null;
        /// <summary>
        /// Category context menu
        /// 分類フォルダのメニュー
        /// </summary>
        private ContextMenu m_naviCategoryContextMenu = null;
        /// <summary>
        /// New SearchItem context menu
        /// 新規検索アイテムのメニュー
        /// </summary>
        private ContextMenu m_naviCategoryNewSearchItemContextMenu = null;
        /// <summary>
        /// SearchItem context menu
        /// 分類フォルダ配下の保存された検索アイテムのメニュー
        /// </summary>
        private ContextMenu m_naviCategorySearchItemContextMenu = null;
        /// <summary>
        /// Recycle bin context menu
        /// 分類フォルダ配下のごみ箱のメニュー
        /// </summary>
        private ContextMenu m_naviCategoryRecycleBinContextMenu = null;

        #endregion

        #region FileList

        /// <summary>
        /// Columns context menu
        /// カラムのメニュー
        /// </summary>
        private ContextMenu m_flvColumnContextMenu = null;
        /// <summary>
        /// Unselect context menu
        /// 未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvUnselectContextMenu = null;
        /// <summary>
        /// File context menu
        /// ファイルのメニュー
        /// </summary>
        private ContextMenu m_flvFileContextMenu = null;
        /// <summary>
        /// Folder context menu
        /// フォルダのメニュー
        /// </summary>
        private ContextMenu m_flvFolderContextMenu = null;
        /// <summary>
        /// Mix context menu
        /// 混在時のメニュー
        /// </summary>
        private ContextMenu m_flvMixContextMenu = null;
        /// <summary>
        /// Recycle bin context menu
        /// ごみ箱のメニュー
        /// </summary>
        private ContextMenu m_flvRecycleBinContextMenu = null;
        /// <summary>
        /// Work folder unselect context menu
        /// 作業フォルダの未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvWorkingFolderUnselectContextMenu = null;
        /// <summary>
        /// Work folder file context menu
        /// 作業フォルダのファイルのメニュー
        /// </summary>
        private ContextMenu m_flvWorkingFolderFileContextMenu = null;
        /// <summary>
        /// Checkout folder unselect context menu
        /// チェックアウトフォルダの未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvCheckoutFolderUnselectContextMenu = null;
        /// <summary>
        /// Checkout folder file context menu
        /// チェックアウトフォルダのファイルのメニュー
        /// </summary>
        private ContextMenu m_flvCheckoutFolderFileContextMenu = null;
        /// <summary>
        /// Checkout folder home file context menu
        /// チェックアウトフォルダ（ホーム）のファイルのメニュー
        /// </summary>
        private ContextMenu m_flvCheckoutFolderHomeFileContextMenu = null;
        /// <summary>
        /// Checkout folder network(direct) file context menu
        /// チェックアウトフォルダ（ネットワークドライブ接続）のファイルのメニュー
        /// </summary>
        private ContextMenu m_flvCheckoutFolderNetworkDirectFileContextMenu = null;
        /// <summary>
        /// Site unselect context menu
        /// サイト未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvSiteUnselectContextMenu = null;
        /// <summary>
        /// Site item context menu
        /// サイトアイテム選択時のメニュー
        /// </summary>
        private ContextMenu m_flvSiteItemContextMenu = null;
        /// <summary>
        /// Fax unselect context menu
        /// FAX未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvFaxUnselectContextMenu = null;
        /// <summary>
        /// Fax item context menu
        /// FAXアイテム選択時のメニュー
        /// </summary>
        private ContextMenu m_flvFaxItemContextMenu = null;
        /// <summary>
        /// Recycle bin unselect context menu
        /// ごみ箱未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvRecycleBinUnselectContextMenu = null;
        /// <summary>
        /// Recycle bin item context menu
        /// ごみ箱アイテム選択時のメニュー
        /// </summary>
        private ContextMenu m_flvRecycleBinItemContextMenu = null;
        /// <summary>
        /// Category recycle bin unselect context menu
        /// 分類フォルダ配下のごみ箱未選択時のメニュー
        /// </summary>
        private ContextMenu m_flvCategoryRecycleBinUnselectContextMenu = null;
        /// <summary>
        /// Category recycle bin item context menu
        /// 分類フォルダ配下のごみ箱アイテム選択時のメニュー
        /// </summary>
        private ContextMenu m_flvCategoryRecycleBinItemContextMenu = null;

        #endregion

        #endregion

        #region Prewview Ribbon 

        /// <summary>
        /// ID of the ribbon tab that was selected when preview editing began. setModalTab records
        /// it on entry, reselects it on exit and then resets it to null, so null means there is
        /// nothing to restore.
        /// </summary>
        private String m_reselectRibbonTabID = null;

        #endregion

        /// <summary>
        /// 検索モードに切り替えたときに登録解除されるリボンタブ
        /// </summary>
        private IList<String> m_hiddenWindowContextTabIds = new Collection<String>();
     
        /// <summary>
        /// 検索モードに切り替えたときにリカバリするリボンタブ
        /// </summary>
        private String m_hiddenWindowReselectTab = String.Empty;  

        #endregion

        #region Property

        #region Context Menu

        #region Navigation

        /// <summary>
        /// Get NaviUnselectContextMenu
        /// 未選択時のメニュー取得
        /// </summary>
        public ContextMenu NaviUnselectContextMenu
        {
            // Every getter in this region follows one pattern: build the menu on the first read,
            // then return the same instance. Later reads skip the XML load, so a view bound to the
            // property keeps one object for the lifetime of this view model.
            get 
            {
                // The null test is the only guard. The field is assigned before SetContextMenuItem
                // runs, so if filling throws, the partly built menu stays cached and is returned
                // on later reads without a retry.
                if (m_naviUnselectContextMenu == null)
                {
                    m_naviUnselectContextMenu = new ContextMenu();
                    // Fills the menu from the blank-tab node. Null is passed instead of a
                    // browser-type list of invalid commands, unlike the cabinet and category menus
                    // below.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.BlankTabContextMenuListXmlRootNode,
                        m_naviUnselectContextMenu, null, OwnerViewModel);
                }

                // The same ContextMenu object is returned on every read after the first.
                return m_naviUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCabinetCanConnectContextMenu
        /// 接続ユーザーキャビネットのメニュー取得
        /// </summary>
        public ContextMenu NaviCabinetCanConnectContextMenu
        {
            get 
            {
                // Built once per instance. A change of OwnerViewModel.Type after the first read
                // does not rebuild the menu with a different invalid-command list.
                if (m_naviCabinetCanConnectContextMenu == null)
                {
                    m_naviCabinetCanConnectContextMenu = new ContextMenu();
                    // createInvalidCommandIds returns a list only for FolderBrowserDialog, holding
                    // CMDID_NAVI_ADDOPTION; for every other browser type this argument is null.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCabinetCanConnectXmlRootNode,
                        m_naviCabinetCanConnectContextMenu,
                        createInvalidCommandIds(OwnerViewModel.Type),
                        OwnerViewModel);
                }

                return m_naviCabinetCanConnectContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCabinetContextMenu
        /// ユーザーキャビネットのメニュー取得
        /// </summary>
        public ContextMenu NaviCabinetContextMenu
        {
            get 
            {
                // Uses the same browser-type rule as the can-connect variant; the two menus differ
                // only in the XML node they read.
                if (m_naviCabinetContextMenu == null)
                {
                    m_naviCabinetContextMenu = new ContextMenu();
                    // A new invalid-command collection is created for this call, so this menu does
                    // not share its list with the can-connect menu.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCabinetXmlRootNode,
                        m_naviCabinetContextMenu,
                        createInvalidCommandIds(OwnerViewModel.Type),
                        OwnerViewModel);
                }

                return m_naviCabinetContextMenu;
            }
        }

        /// <summary>
        /// Get NaviSiteContextMenu
        /// サイトのメニュー取得
        /// </summary>
        public ContextMenu NaviSiteContextMenu
        {
            get 
            {
                // Same lazy creation; no refresh path in this class refills the site menu after it
                // is first built.
                if (m_naviSiteContextMenu == null)
                {
                    m_naviSiteContextMenu = new ContextMenu();
                    // No browser-type list is passed here, unlike the cabinet and category menus.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationSiteXmlRootNode,
                        m_naviSiteContextMenu, null, OwnerViewModel);
                }

                return m_naviSiteContextMenu;
            }
        }

        /// <summary>
        /// Get NaviRecycleBinContextMenu
        /// ごみ箱のメニュー取得
        /// </summary>
        public ContextMenu NaviRecycleBinContextMenu
        {
            get 
            {
                // Built on first read and not touched again by the refill methods of this class.
                if (m_naviRecycleBinContextMenu == null)
                {
                    m_naviRecycleBinContextMenu = new ContextMenu();
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationRecycleBinXmlRootNode,
                        m_naviRecycleBinContextMenu, null, OwnerViewModel);
                }

                return m_naviRecycleBinContextMenu;
            }
        }

        /// <summary>
        /// Get NaviFolderContextMenu
        /// フォルダのメニュー取得
        /// </summary>
        public ContextMenu NaviFolderContextMenu
        {
            get 
            {
                // This instance is created here but is also refilled by setCabinet, which passes
                // the property value, so both paths work on the same object.
                if (m_naviFolderContextMenu == null)
                {
                    m_naviFolderContextMenu = new ContextMenu();
                    // Status.InvalidCommandIds is read at first access. setCabinet later refills
                    // this same instance with the list current at that time whenever Status raises
                    // InvalidCommandIds.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationFolderXmlRootNode,
                        m_naviFolderContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                }

                return m_naviFolderContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCheckoutFolderContextMenu
        /// チェックアウトフォルダのメニュー取得
        /// </summary>
        public ContextMenu NaviCheckoutFolderContextMenu
        {
            get 
            {
                // Lazily created like the others; the refill methods below never refill it.
                if (m_naviCheckoutFolderContextMenu == null)
                {
                    m_naviCheckoutFolderContextMenu = new ContextMenu();
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCheckoutFolderXmlRootNode,
                        m_naviCheckoutFolderContextMenu, null, OwnerViewModel);
                }

                return m_naviCheckoutFolderContextMenu;
            }
        }

        /// <summary>
        /// Get NaviFaxLibraryContextMenu
        /// FAXライブラリのメニュー取得
        /// </summary>
        public ContextMenu NaviFaxLibraryContextMenu
        {
            get 
            {
                // Built once from the fax library node with no invalid-command list.
                if (m_naviFaxLibraryContextMenu == null)
                {
                    m_naviFaxLibraryContextMenu = new ContextMenu();
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationFaxLibraryXmlRootNode,
                        m_naviFaxLibraryContextMenu, null, OwnerViewModel);
                }

                return m_naviFaxLibraryContextMenu;
            }
        }

        /// <summary>
        /// Get NaviSearchItemContextMenu
        /// 保存した検索アイテムのメニュー取得
        /// </summary>
        public ContextMenu NaviSearchItemContextMenu
        {
            get
            {
                // Created on first read and cached in its own field, separate from the fax library
                // menu above.
                if (m_naviSearchItemContextMenu == null)
                {
                    m_naviSearchItemContextMenu = new ContextMenu();
                    // Filled from the fax library sub-tree node of ContextMenuXmlDocument, with no
                    // invalid-command list.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationFaxLibrarySubTreeXmlRootNode,
                        m_naviSearchItemContextMenu, null, OwnerViewModel);
                }

                return m_naviSearchItemContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCategoryCanConnectContextMenu
        /// 接続分類フォルダのメニュー取得
        /// </summary>
        public ContextMenu NaviCategoryCanConnectContextMenu
        {
            get
            {
                if (m_naviCategoryCanConnectContextMenu == null)
                {
                    m_naviCategoryCanConnectContextMenu = new ContextMenu();
                    // Uses the same browser-type rule as the cabinet can-connect menu, so in a
                    // FolderBrowserDialog CMDID_NAVI_ADDOPTION is passed as invalid.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCategoryCanConnectXmlRootNode,
                        m_naviCategoryCanConnectContextMenu,
                        createInvalidCommandIds(OwnerViewModel.Type),
                        OwnerViewModel);
                }

                return m_naviCategoryCanConnectContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCategoryContextMenu
        /// 分類フォルダのメニュー取得
        /// </summary>
        public ContextMenu NaviCategoryContextMenu
        {
            get 
            {
                if (m_naviCategoryContextMenu == null)
                {
                    m_naviCategoryContextMenu = new ContextMenu();
                    // Category menu built with the same browser-type list as the other category
                    // and cabinet navigation menus.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCategoryXmlRootNode,
                        m_naviCategoryContextMenu,
                        createInvalidCommandIds(OwnerViewModel.Type),
                        OwnerViewModel);
                }

                return m_naviCategoryContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCategoryNewSearchItemContextMenu
        /// 新規検索アイテムのメニュー取得
        /// </summary>
        public ContextMenu NaviCategoryNewSearchItemContextMenu
        {
            get
            {
                if (m_naviCategoryNewSearchItemContextMenu == null)
                {
                    m_naviCategoryNewSearchItemContextMenu = new ContextMenu();
                    // Menu for a new search item under a category, built once with no
                    // invalid-command list.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCategoryNewSearchItemXmlRootNode,
                        m_naviCategoryNewSearchItemContextMenu, null, OwnerViewModel);
                }

                return m_naviCategoryNewSearchItemContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCategorySearchItemContextMenu
        /// 分類フォルダ配下の保存された検索アイテムのメニュー取得
        /// </summary>
        public ContextMenu NaviCategorySearchItemContextMenu
        {
            get 
            {
                if (m_naviCategorySearchItemContextMenu == null)
                {
                    m_naviCategorySearchItemContextMenu = new ContextMenu();
                    // Saved search items under a category get their own node and their own cached
                    // instance.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCategorySearchItemXmlRootNode,
                        m_naviCategorySearchItemContextMenu, null, OwnerViewModel);
                }

                return m_naviCategorySearchItemContextMenu;
            }
        }

        /// <summary>
        /// Get NaviCategoryRecycleBinContextMenu
        /// 分類フォルダ配下のごみ箱のメニュー取得
        /// </summary>
        public ContextMenu NaviCategoryRecycleBinContextMenu
        {
            get
            {
                if (m_naviCategoryRecycleBinContextMenu == null)
                {
                    m_naviCategoryRecycleBinContextMenu = new ContextMenu();
                    // Menu for the recycle bin under a category, built on first read with no
                    // invalid-command list.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.NavigationCategoryRecycleBinXmlRootNode,
                        m_naviCategoryRecycleBinContextMenu, null, OwnerViewModel);
                }

                return m_naviCategoryRecycleBinContextMenu;
            }
        }

        #endregion

        #region FileList

        /// <summary>
        /// Get FLVColumnContextMenu
        /// カラムのメニュー取得
        /// </summary>
        public ContextMenu FLVColumnContextMenu
        {
            get 
            {
                if (m_flvColumnContextMenu == null)
                {
                    m_flvColumnContextMenu = new ContextMenu();
                    // The column header menu is built once from its node and no refill method in
                    // this class changes it afterwards.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewColumnXmlRootNode,
                        m_flvColumnContextMenu, null, OwnerViewModel);
                }

                return m_flvColumnContextMenu;
            }
        }

        /// <summary>
        /// Get FLVUnselectContextMenu
        /// 未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVUnselectContextMenu
        {
            get
            {
                // Returns null while the file list has no parent node, so nothing is shown for an
                // empty list. The cached instance is neither created nor discarded in that case.
                if (Status.FileListData.ParentNode == null)
                {
                    return null;
                }

                // Created empty. Within this class its items come from setCabinet, setCategory,
                // setSearch and setCategorySearch, which refill it when InvalidCommandIds changes.
                if (m_flvUnselectContextMenu == null)
                {
                    m_flvUnselectContextMenu = new ContextMenu();
                }

                // Returns the shared instance that the refill methods write into.
                return m_flvUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVFileContextMenu
        /// ファイルのメニュー取得
        /// </summary>
        public ContextMenu FLVFileContextMenu
        {
            get
            {
                // Same parent-node guard as the unselect menu, so callers must allow a null
                // result.
                if (Status.FileListData.ParentNode == null)
                {
                    return null;
                }

                // Left empty here; all four refill methods write file items into this instance.
                if (m_flvFileContextMenu == null)
                {
                    m_flvFileContextMenu = new ContextMenu();
                }
                
                return m_flvFileContextMenu;
            }
        }

        /// <summary>
        /// Get FLVFolderContextMenu
        /// フォルダのメニュー取得
        /// </summary>
        public ContextMenu FLVFolderContextMenu
        {
            get 
            {
                // Null without a parent node, as for the unselect and file menus.
                if (Status.FileListData.ParentNode == null)
                {
                    return null;
                }

                // Only setCabinet and setSearch fill this menu; the category refills leave it as
                // it was.
                if (m_flvFolderContextMenu == null)
                {
                    m_flvFolderContextMenu = new ContextMenu();
                }

                return m_flvFolderContextMenu;
            }
        }

        /// <summary>
        /// Get FLVMixContextMenu
        /// 混在時のメニュー取得
        /// </summary>
        public ContextMenu FLVMixContextMenu
        {
            get 
            {
                // Unlike the unselect, file and folder menus, there is no parent-node check, so a
                // menu object is returned even for an empty list.
                if (m_flvMixContextMenu == null)
                {
                    // Starts empty; setCabinet and setSearch are the only methods in this class
                    // that fill it.
                    m_flvMixContextMenu = new ContextMenu();
                }

                return m_flvMixContextMenu;
            }
        }

        /// <summary>
        /// Get FLVRecycleBinContextMenu
        /// ごみ箱のメニュー取得
        /// </summary>
        public ContextMenu FLVRecycleBinContextMenu
        {
            get 
            {
                // Starts empty; setCabinet is the only method in this class that fills it.
                if (m_flvRecycleBinContextMenu == null)
                {
                    m_flvRecycleBinContextMenu = new ContextMenu();
                }

                return m_flvRecycleBinContextMenu;
            }
        }

        /// <summary>
        /// Get FLVWorkingFolderUnselectContextMenu
        /// 作業フォルダの未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVWorkingFolderUnselectContextMenu
        {
            get
            {
                // Working-folder menus are built directly from their own nodes and are not part of
                // the InvalidCommandIds refill.
                if (m_flvWorkingFolderUnselectContextMenu == null)
                {
                    m_flvWorkingFolderUnselectContextMenu = new ContextMenu();
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewUnselectionWorkingFolderXmlRootNode,
                        m_flvWorkingFolderUnselectContextMenu, null, OwnerViewModel);
                }

                return m_flvWorkingFolderUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVWorkingFolderFileContextMenu
        /// 作業フォルダのファイルのメニュー取得
        /// </summary>
        public ContextMenu FLVWorkingFolderFileContextMenu
        {
            get
            {
                if (m_flvWorkingFolderFileContextMenu == null)
                {
                    m_flvWorkingFolderFileContextMenu = new ContextMenu();
                    // Filled once from the node for a selected working-folder item.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectWorkingFolderItemXmlRootNode,
                        m_flvWorkingFolderFileContextMenu, null, OwnerViewModel);
                }

                return m_flvWorkingFolderFileContextMenu;
            }
        }

        /// <summary>
        /// Get FLVCheckoutFolderUnselectContextMenu
        /// チェックアウトフォルダの未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVCheckoutFolderUnselectContextMenu
        {
            get
            {
                if (m_flvCheckoutFolderUnselectContextMenu == null)
                {
                    m_flvCheckoutFolderUnselectContextMenu = new ContextMenu();
                    // Checkout-folder menus are built once each, with no invalid-command list.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewUnselectionCheckoutFolderXmlRootNode,
                        m_flvCheckoutFolderUnselectContextMenu, null, OwnerViewModel);
                }

                return m_flvCheckoutFolderUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVCheckoutFolderFileContextMenu
        /// チェックアウトフォルダのファイルのメニュー取得
        /// </summary>
        public ContextMenu FLVCheckoutFolderFileContextMenu
        {
            get
            {
                if (m_flvCheckoutFolderFileContextMenu == null)
                {
                    m_flvCheckoutFolderFileContextMenu = new ContextMenu();
                    // Node for a file selected in a checkout folder.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectCheckoutFolderItemXmlRootNode,
                        m_flvCheckoutFolderFileContextMenu, null, OwnerViewModel);
                }

                return m_flvCheckoutFolderFileContextMenu;
            }
        }

        /// <summary>
        /// Get FLVCheckoutFolderHomeFileContextMenu
        /// チェックアウトフォルダ（ホーム）のファイルのメニュー取得
        /// </summary>
        public ContextMenu FLVCheckoutFolderHomeFileContextMenu
        {
            get
            {
                if (m_flvCheckoutFolderHomeFileContextMenu == null)
                {
                    m_flvCheckoutFolderHomeFileContextMenu = new ContextMenu();
                    // Separate node and cache for files in the checkout folder's home variant.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectCheckoutFolderHomeItemXmlRootNode,
                        m_flvCheckoutFolderHomeFileContextMenu, null, OwnerViewModel);
                }

                return m_flvCheckoutFolderHomeFileContextMenu;
            }
        }

        /// <summary>
        /// Get FLVCheckoutFolderNetworkDirectFileContextMenu
        /// チェックアウトフォルダ（ネットワークドライブ接続）のファイルのメニュー取得
        /// </summary>
        public ContextMenu FLVCheckoutFolderNetworkDirectFileContextMenu
        {
            get
            {
                if (m_flvCheckoutFolderNetworkDirectFileContextMenu == null)
                {
                    m_flvCheckoutFolderNetworkDirectFileContextMenu = new ContextMenu();
                    // Separate node and cache for files in a network-direct checkout folder.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectCheckoutFolderNetworkDirectItemXmlRootNode,
                        m_flvCheckoutFolderNetworkDirectFileContextMenu, null, OwnerViewModel);
                }

                return m_flvCheckoutFolderNetworkDirectFileContextMenu;
            }
        }

        /// <summary>
        /// Get FLVSiteUnselectContextMenu
        /// サイト未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVSiteUnselectContextMenu
        {
            get 
            {
                if (m_flvSiteUnselectContextMenu == null)
                {
                    m_flvSiteUnselectContextMenu = new ContextMenu();
                    // Built once from the site unselection node.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewUnselectionSiteXmlRootNode,
                        m_flvSiteUnselectContextMenu, null, OwnerViewModel);
                }

                return m_flvSiteUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVSiteItemContextMenu
        /// サイトアイテム選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVSiteItemContextMenu
        {
            get 
            {
                if (m_flvSiteItemContextMenu == null)
                {
                    m_flvSiteItemContextMenu = new ContextMenu();
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectSiteItemXmlRootNode,
                        m_flvSiteItemContextMenu, null, OwnerViewModel);
                }

                // Items.Count is checked on every read, not only after creation, so the property
                // gives null whenever the built menu has no items. A binding then receives no menu
                // rather than an empty one.
                if (m_flvSiteItemContextMenu.Items.Count == 0)
                {
                    // メニューアイテムが１つもない場合はnullにする
                    return null;
                }

                return m_flvSiteItemContextMenu;
            }
        }

        /// <summary>
        /// Get FLVFaxUnselectContextMenu
        /// FAX未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVFaxUnselectContextMenu
        {
            get
            {
                if (m_flvFaxUnselectContextMenu == null)
                {
                    m_flvFaxUnselectContextMenu = new ContextMenu();
                    // Fax unselection menu built once with no invalid-command list.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewUnselectionFaxLibraryXmlRootNode,
                        m_flvFaxUnselectContextMenu, null, OwnerViewModel);
                }

                return m_flvFaxUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVFaxItemContextMenu
        /// FAXアイテム選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVFaxItemContextMenu
        {
            get
            {
                if (m_flvFaxItemContextMenu == null)
                {
                    m_flvFaxItemContextMenu = new ContextMenu();
                    // Fax item menu built once; unlike the site item menu, it is returned even
                    // when it holds no items.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectFaxLibraryItemXmlRootNode,
                        m_flvFaxItemContextMenu, null, OwnerViewModel);
                }

                return m_flvFaxItemContextMenu;
            }
        }

        /// <summary>
        /// Get FLVRecycleBinUnselectContextMenu
        /// ごみ箱未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVRecycleBinUnselectContextMenu
        {
            get
            {
                if (m_flvRecycleBinUnselectContextMenu == null)
                {
                    m_flvRecycleBinUnselectContextMenu = new ContextMenu();
                    // Recycle-bin unselection menu, independent of FLVRecycleBinContextMenu, which
                    // setCabinet refills.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewUnselectionRecycleBinXmlRootNode,
                        m_flvRecycleBinUnselectContextMenu, null, OwnerViewModel);
                }

                return m_flvRecycleBinUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVRecycleBinItemContextMenu
        /// ごみ箱アイテム選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVRecycleBinItemContextMenu
        {
            get
            {
                if (m_flvRecycleBinItemContextMenu == null)
                {
                    m_flvRecycleBinItemContextMenu = new ContextMenu();
                    // Recycle-bin item menu built once from its own node.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectRecycleBinItemXmlRootNode,
                        m_flvRecycleBinItemContextMenu, null, OwnerViewModel);
                }

                return m_flvRecycleBinItemContextMenu;
            }
        }

        /// <summary>
        /// Get FLVCategoryRecycleBinUnselectContextMenu
        /// 分類フォルダ配下のごみ箱未選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVCategoryRecycleBinUnselectContextMenu
        {
            get
            {
                if (m_flvCategoryRecycleBinUnselectContextMenu == null)
                {
                    m_flvCategoryRecycleBinUnselectContextMenu = new ContextMenu();
                    // Category recycle-bin menus use their own nodes and caches, separate from the
                    // cabinet recycle-bin menus.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewUnselectionCategoryRecycleBinXmlRootNode,
                        m_flvCategoryRecycleBinUnselectContextMenu, null, OwnerViewModel);
                }

                return m_flvCategoryRecycleBinUnselectContextMenu;
            }
        }

        /// <summary>
        /// Get FLVCategoryRecycleBinItemContextMenu
        /// 分類フォルダ配下のごみ箱アイテム選択時のメニュー取得
        /// </summary>
        public ContextMenu FLVCategoryRecycleBinItemContextMenu
        {
            get
            {
                if (m_flvCategoryRecycleBinItemContextMenu == null)
                {
                    m_flvCategoryRecycleBinItemContextMenu = new ContextMenu();
                    // Built once from the category recycle-bin item node.
                    CDtMenuItemCreater.SetContextMenuItem(
                        OwnerViewModel.ContextMenuXmlDocument.FileListViewSelectCategoryRecycleBinItemXmlRootNode,
                        m_flvCategoryRecycleBinItemContextMenu, null, OwnerViewModel);
                }

                return m_flvCategoryRecycleBinItemContextMenu;
            }
        }



        #endregion

        #endregion

        #region Preview Ribbon 

        /// <summary>
        /// プレビュー加工リボン表示時の表示前のリボンタブID取得、設定
        /// </summary>
        public String ReselectRibbonTabID
        {
            // Plain accessor with no change notification; setModalTab is its only reader and
            // writer in this class.
            get { return m_reselectRibbonTabID; }
            set { m_reselectRibbonTabID = value; }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DtContextMenuViewModel class.
        /// </summary>
        /// <param name="i_ownerViewModel">Browser viewmodel.</param>
        public CDtContextMenuViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            :
            base(i_ownerViewModel)
        {
            ((CDtViewModelBase)Status).PropertyChanged += statusPropertyChanged;

            // Window-visibility handling needs the main window view model. For any other owner
            // type the cast gives null and no handler is attached, matching the same cast Dispose
            // uses to detach it.
            CDtMainWindowViewModel owner = OwnerViewModel as CDtMainWindowViewModel;
            if (owner != null)
            {
                // While attached, the owner's event keeps this instance reachable until Dispose
                // runs.
                owner.PropertyChanged += mainWindowViewModelPropertyChanged;
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Process for view model - Main windowviewmodel property changed event for present info.
        /// </summary>
        /// <param name="sender">メインウィンドウビューモデル。</param>
        /// <param name="e">イベント引数。</param>
        private void mainWindowViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other main-window property change is ignored; only WindowVisibility triggers
            // stashing or restoring the context tabs.
            if (e.PropertyName == "WindowVisibility")
            {
                setContextTabAtWindowVisibilityChanged();
            }

            return;
        }

        /// <summary>
        /// Process for view model - Present info property changed event for present info.
        /// </summary>
        /// <param name="sender">プレゼンテーション情報。</param>
        /// <param name="e">イベント引数。</param>
        private void statusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // プレビュー加工リボンの表示処理
            if (e.PropertyName == "IsEditPreview")
            {
                // Preview-tab handling runs only in the main browser. setModalTab runs before
                // setContextTab, so the modal tab change and its notification finish before the
                // context tabs are recomputed.
                if (OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser))
                {
                    this.setModalTab();
                    // Passing "IsEditPreview" matches no search-mode branch in setContextTab, so
                    // only the navigation-tab part runs and the search tab is left as it is.
                    this.setContextTab(e.PropertyName);
                }
            }
            else
            {
                // タブ切り替えのタイミングでリボンタブを表示する
                if (e.PropertyName == "SelectedNavigationNode" ||
                    e.PropertyName == "SelectedNavigationTab" ||
                    e.PropertyName == "IsSearchMode")
                { 
                    // Navigation and search-mode changes recompute context tabs only in the main
                    // browser; other browser types keep their ContextTabIds untouched.
                    if (OwnerViewModel.Type.Equals(DtBrowserType.MainBrowser))
                    {
                        this.setContextTab(e.PropertyName);
                    }
                }
                else if (e.PropertyName == "InvalidCommandIds")
                {
                    // ファイル一覧のコンテキストメニューを為し状態で再設定
                    setCabinetContextMenu();
                }
            }

            return;
        }

        /// <summary>
        /// ファイル一覧のコンテキストメニューを為し状態で再設定
        /// </summary>
        private void setCabinetContextMenu()
        {
            // The menu set is chosen by the logical root of the file list's parent node, not by
            // the parent node itself, so a subfolder inside a cabinet still gets the cabinet
            // menus.
            CDtTreeItemViewModel node = Status.FileListData.ParentNode;

            // With no parent node or no logical root there is nothing to decide by, and the menus
            // keep their last items.
            if (node == null || node.LogicalRootNode == null)
            {
                return;
            }

            // Only Cabinet and Category roots are handled; any other root type falls through and
            // no menu is refilled.
            switch (node.LogicalRootNode.ViewItem.ViewItemInfoType)
            {
                case DtViewItemInfoType.Cabinet:
                    // A search browser gets the cabinet search menu set; every other browser type
                    // gets the cabinet set, which also refills the navigation folder menu.
                    if (OwnerViewModel.Type.Equals(DtBrowserType.Search))
                    {
                        this.setSearch();
                    }
                    else
                    {
                        this.setCabinet();
                    }
                    break;
                case DtViewItemInfoType.Category:
                    // The same split for category roots: category search menus in a search
                    // browser, category menus otherwise.
                    if (OwnerViewModel.Type.Equals(DtBrowserType.Search))
                    {
                        this.setCategorySearch();
                    }
                    else
                    {
                        this.setCategory();
                    }
                    break;
            }

            return;
        }

        /// <summary>
        /// 管理リボンの表示制御
        /// </summary>
        private void setModalTab()
        {
            // Used below without a null check; statusPropertyChanged calls this method only when
            // OwnerViewModel.Type is MainBrowser.
            CDtMainWindowViewModel owner = OwnerViewModel as CDtMainWindowViewModel;
            
            // リボンタブ変更情報
            IList<String> notifyTabIds = new List<String>();

            // プレビュー加工リボンの表示処理
            if (Status.IsEditPreview == true)
            {
                // The selected tab is recorded before the preview tab is added, so the tab to
                // return to is the one that was active before preview editing.
                foreach (RibbonTab tab in ((CDtRibbonViewModelBaseCore)owner.RibbonViewModel).RibbonTabList)
                {
                    if (tab.IsSelected)
                    {
                        // 表示前のリボンタブを取得する
                        CDtRibbonTabViewModelBase vm = tab.DataContext as CDtRibbonTabViewModelBase;
                        // Overwrites any earlier value, so entering preview twice without leaving
                        // keeps the tab selected at the second entry.
                        ReselectRibbonTabID = vm.RibbonTabID;

                        // Only the first selected tab found is taken.
                        break;
                    }
                }

                // プレビュー加工リボンの表示
                // Preview Processing Ribbonの表示
                this.addModalTab("RibbonPreviewTabKey", notifyTabIds); 
            }
            else
            {
                // プレビュー加工リボンの非表示
                // Preview Processing Ribbonの非表示
                this.removeModalTabs(new List<String>() { "RibbonPreviewTabKey" }, notifyTabIds);

                // 表示前のリボン情報に戻す
                owner.RibbonViewModel.UpdateRibbonTab();
                // Null when no tab was recorded at entry; then only UpdateRibbonTab runs and no
                // reselection is requested.
                if (ReselectRibbonTabID != null)
                {
                    owner.RibbonViewModel.ChangeSelectedRibbonTab(ReselectRibbonTabID);
                }
                // Cleared after use, so a later exit without a matching entry does not reselect an
                // old tab.
                ReselectRibbonTabID = null;
            }
            
            // リボンタブ変更通知
            if (notifyTabIds.Count > 0)
            {
                // タブ更新
                owner = OwnerViewModel as CDtMainWindowViewModel;
                // Adds the preview tab to the ribbon if it is missing and refreshes its IsVisible
                // before any selection change below.
                CDtContextMenuViewModel.notifyRibbonTab(this.OwnerViewModel, notifyTabIds);
                
                // プレビュー加工リボンの表示
                // Preview Processing Ribbonの表示
                if (Status.IsEditPreview == true)
                {
                    // On the entering path addModalTab is the only call that can fill
                    // notifyTabIds, so index 0 is "RibbonPreviewTabKey". Selecting it after
                    // notifyRibbonTab means the tab already exists in the ribbon.
                    owner.RibbonViewModel.ChangeSelectedRibbonTab(notifyTabIds[0]);  
                }

                // IsVisibleより、CommandControlsManager内のコントロールの可視性チェック
                foreach (RibbonTab tab in ((CDtRibbonViewModelBaseCore)owner.RibbonViewModel).RibbonTabList)
                {
                    // Every tab re-raises IsVisible, not only the preview tab, so controls on the
                    // other tabs recheck their visibility against the new modal state.
                    CDtRibbonTabViewModelBase tab_vm = tab.DataContext as CDtRibbonTabViewModelBase;
                    // tab_vm comes from an as-cast and is used without a check, so every tab in
                    // RibbonTabList must carry a CDtRibbonTabViewModelBase DataContext.
                    tab_vm.UpdatePropertyNotify("IsVisible");
                }
            } 
        }

        /// <summary>
        /// ウィンドウ表示状態の変更に呼応するリボンタブ表示制御
        /// </summary>
        private void setContextTabAtWindowVisibilityChanged()
        {
            CDtMainWindowViewModel owner = this.OwnerViewModel as CDtMainWindowViewModel;
            // Without a main window view model there is no ribbon to update, so nothing is stashed
            // or restored.
            if (owner == null) return;

            // コンテキストタブ変更情報
            IList<String> notifyTabIds = new Collection<String>();

            // ウィンドウを表示する　
            if (owner.WindowVisibility == System.Windows.Visibility.Visible)
            {                
                // 以前登録されていたタブで、現在タブがないものをリストアする
                foreach (String id in m_hiddenWindowContextTabIds)
                {
                    // Only IDs missing from Status.ContextTabIds are re-added and notified, so a
                    // tab registered again while the window was hidden is not added twice.
                    // Example: stash {ShareLibrary, Search}, current {Search}: only ShareLibrary
                    // is restored and notified.
                    if (Status.ContextTabIds.Contains(id) == false)
                    {
                        Status.ContextTabIds.Add(id);
                        notifyTabIds.Add(id);
                    }
                }

                // 以前選択されていたタブがあり、それが表示状態であればリカバリする
                if (notifyTabIds.Count > 0)
                {
                    // Reselection needs at least one restored tab and a stashed ID that is
                    // registered again; an empty string means no context tab was selected when the
                    // window hid.
                    if (!String.IsNullOrEmpty(m_hiddenWindowReselectTab) &&
                        Status.ContextTabIds.Contains(m_hiddenWindowReselectTab))
                    {
                        // The stash is not cleared after reselection; the next hide overwrites it.
                        owner.RibbonViewModel.ChangeSelectedRibbonTab(m_hiddenWindowReselectTab);
                    }
                }
            }
            // ウィンドウを非表示にする
            else
            {
                //プロパティを初期化→検索モードを抜けてウィンドウを非表示→検索モードに入ってウィンドウを表示したときタブが表示されないので
                m_hiddenWindowReselectTab = string.Empty;

                // 非表示になるウィンドウで必要のないタブを登録から外す
                m_hiddenWindowContextTabIds.Clear();

                // コンテキストタブ登録がない場合は、そのままviewmodelを抜ける
                if (Status.ContextTabIds.Count == 0)
                {
                    // Returning here leaves both stash fields empty, so the next show restores
                    // nothing and reselects nothing.
                    return;
                }

                // 選択されているリボンタブを検査
                foreach (RibbonTab tab in ((CDtRibbonViewModelBaseCore)owner.RibbonViewModel).RibbonTabList)
                {
                    // Only the selected tab matters, because only a context tab can vanish from
                    // the ribbon when the registrations are cleared below.
                    if (tab.IsSelected)
                    {
                        CDtRibbonTabViewModelBase vm = tab.DataContext as CDtRibbonTabViewModelBase;

                        // もし選択中のリボンタブが登録済みのいずれかのコンテキストリボンタブであれば
                        if (vm != null && Status.ContextTabIds.Contains(vm.RibbonTabID))
                        {
                            // Stashed only when the selected tab is a registered context tab; an
                            // ordinary selected tab leaves the stash empty.
                            m_hiddenWindowReselectTab = vm.RibbonTabID;
                        }
                        // At most one tab is selected, so the scan stops at the first hit whether
                        // or not it was a context tab.
                        break;
                    }
                }

                // 登録済みのコンテキストリボンタブのIDを表示されていない場合を考慮して一旦別の場所に退避
                foreach (String id in Status.ContextTabIds)
                {
                    // Each ID goes both to the stash and to the notify list. Example:
                    // ContextTabIds {ShareLibrary, Search} with Search selected gives stash
                    // {ShareLibrary, Search}, reselect "RibbonSearchTabKey", then the
                    // registrations are cleared and both tabs are refreshed.
                    m_hiddenWindowContextTabIds.Add(id);
                    notifyTabIds.Add(id);
                }

                // 登録されたコンテキストリボンタブを削除する
                Status.ContextTabIds.Clear();
            }

            // リボンタブ変更通知
            if (notifyTabIds.Count > 0)
            {
                // タブ更新
                CDtContextMenuViewModel.notifyRibbonTab(this.OwnerViewModel, notifyTabIds);
            }
        }

        /// <summary>
        /// コンテキストリボンタブ表示制御
        /// </summary>
        private void setContextTab(String i_propertyName)
        {
            // Collects every tab ID that the steps below add or remove, so the ribbon is updated
            // once at the end.
            IList<String> notifyTabIds = new List<String>();
            
            // 選択中のタブがなければメソッドを抜ける
            if (Status.SelectedNavigationTab == null)
            {
                // Returning here also skips the search-mode step below, so an IsSearchMode change
                // with no selected navigation tab does not change the search tab.
                return;
            }

            // FAXライブラリのタブ
            if (Status.SelectedNavigationTab.Id == DtTabId.FaxFolderTab)
            {
                // The check stops a repeated event from clearing and re-adding, and so
                // re-notifying, the fax library tab when it is already registered.
                if (Status.ContextTabIds.Contains("RibbonFaxLibraryTabKey") == false)
                {
                    // Clearing first makes the fax library tab the only context tab, including
                    // dropping the search tab if one was registered.
                    this.clearContextTabs(notifyTabIds);
                    this.addContextTab("RibbonFaxLibraryTabKey", notifyTabIds);
                }
            }
            // キャビネットのタブ
            else if (Status.SelectedNavigationTab.Id == DtTabId.CabinetTab)
            {
                CDtTreeItemViewModel parentNode = Status.FileListData.ParentNode;
                // With no parent node every context tab is dropped, the search tab included.
                if (parentNode == null)
                {
                    this.clearContextTabs(notifyTabIds);
                }
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.SubVolume)
                {
                    // Sub-volumes show the shared library tab and remove the other four context
                    // tabs. "RibbonSearchTabKey" is not in the list, so the search tab survives.
                    this.removeContextTabs(
                        new List<String>() 
                        {
                            "RibbonMyTrayTabKey",
                            "RibbonRecycleBinTabKey",
                            "RibbonCategoryRecycleBinTabKey",
                            "RibbonFaxLibraryTabKey"
                        },
                        notifyTabIds);
                    this.addContextTab("RibbonShareLibraryTabKey", notifyTabIds);
                }
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CheckoutFolder)
                {
                    // Checkout folders swap the shared library tab for the MyTray tab and remove
                    // the rest except the search tab.
                    this.removeContextTabs(
                        new List<String>() 
                        { 
                            "RibbonShareLibraryTabKey",
                            "RibbonRecycleBinTabKey",
                            "RibbonCategoryRecycleBinTabKey",
                            "RibbonFaxLibraryTabKey"
                        },
                        notifyTabIds);
                    this.addContextTab("RibbonMyTrayTabKey", notifyTabIds);
                }
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.Cabinet ||     // キャビネットフォルダ選択時
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.Folder ||           // 作業フォルダ or サブフォルダ選択時
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.Category ||    // 分類フォルダフォルダ選択時
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CategorySearchItemTypeDirectory ||          // カテゴリフォルダ選択時
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CategoryLocalSearchItem ||
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CategoryNewSearchItem
                    )
                {
                    // updateSharedLibrary runs first. It either registers the shared library tab
                    // for a root that can connect, or appends its key to tabRemoveIDs when it is
                    // shown and the root cannot connect.
                    IList<String> tabRemoveIDs = new List<String>();
                    this.updateSharedLibrary(tabRemoveIDs, notifyTabIds);
                    tabRemoveIDs.Add("RibbonMyTrayTabKey");
                    tabRemoveIDs.Add("RibbonFaxLibraryTabKey");
                    tabRemoveIDs.Add("RibbonRecycleBinTabKey");
                    tabRemoveIDs.Add("RibbonCategoryRecycleBinTabKey");
                    // One call removes the four fixed keys plus the shared library key if
                    // updateSharedLibrary appended it; keys that are not registered are ignored.
                    this.removeContextTabs(tabRemoveIDs, notifyTabIds);
                }
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CheckoutCabinet ||
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.MailMixtureCheckoutFolder
                    )
                {
                    // Checkout cabinets and mixed mail checkout folders get the same tab set as
                    // sub-volumes.
                    this.removeContextTabs(
                        new List<String>() 
                        {
                            "RibbonMyTrayTabKey",
                            "RibbonRecycleBinTabKey",
                            "RibbonCategoryRecycleBinTabKey",
                            "RibbonFaxLibraryTabKey"
                        },
                        notifyTabIds);
                    this.addContextTab("RibbonShareLibraryTabKey", notifyTabIds);
                }
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CheckoutTree ||
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CheckoutTreeTopDirectory ||
                    parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CheckoutTreeDirectory)
                {
                    // Checkout trees show the fax library tab alone; if it is already registered,
                    // no tab changes.
                    if (Status.ContextTabIds.Contains("RibbonFaxLibraryTabKey") == false)
                    {
                        // This clear also drops the search tab; it is added back in the same call
                        // only when the event is IsSearchMode and search mode is on.
                        this.clearContextTabs(notifyTabIds);
                        this.addContextTab("RibbonFaxLibraryTabKey", notifyTabIds);
                    }
                }
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.RecycleBin)
                {
                    IList<String> tabRemoveIDs = new List<String>();
                    // Same shared-library rule as for cabinet folders, followed by the recycle-bin
                    // tab.
                    this.updateSharedLibrary(tabRemoveIDs, notifyTabIds);
                    tabRemoveIDs.Add("RibbonMyTrayTabKey");
                    tabRemoveIDs.Add("RibbonFaxLibraryTabKey");
                    tabRemoveIDs.Add("RibbonCategoryRecycleBinTabKey");
                    this.removeContextTabs(tabRemoveIDs, notifyTabIds);
                    // Added after the removals, so the notify list holds removed IDs before the
                    // new one.
                    this.addContextTab("RibbonRecycleBinTabKey", notifyTabIds);
                }
                // 分類フォルダ配下のごみ箱選択時
                else if (parentNode.ViewItem.ViewItemInfoType == DtViewItemInfoType.CategoryRecycleBin)
                {
                    IList<String> tabRemoveIDs = new List<String>();
                    // Category recycle bins mirror the recycle-bin branch but show the category
                    // recycle-bin tab instead.
                    this.updateSharedLibrary(tabRemoveIDs, notifyTabIds);
                    tabRemoveIDs.Add("RibbonMyTrayTabKey");
                    tabRemoveIDs.Add("RibbonFaxLibraryTabKey");
                    tabRemoveIDs.Add("RibbonRecycleBinTabKey");
                    this.removeContextTabs(tabRemoveIDs, notifyTabIds);
                    this.addContextTab("RibbonCategoryRecycleBinTabKey", notifyTabIds);
                }
            }

            // For other property names the search tab is left as the branches above left it; a
            // clearContextTabs call there removes it too.
            if (i_propertyName == "IsSearchMode")
            {
                if (Status.IsSearchMode == true)
                {
                    // addContextTab repeats this check itself; the outer test only skips the call.
                    if (!Status.ContextTabIds.Contains("RibbonSearchTabKey"))
                    {
                        this.addContextTab("RibbonSearchTabKey", notifyTabIds);
                    }
                }
                else
                {
                    // Removing an unregistered search tab changes nothing and notifies nothing.
                    IList<String> tabRemoveIDs = new List<String>() { "RibbonSearchTabKey" };
                    this.removeContextTabs(tabRemoveIDs, notifyTabIds);
                }
            }

            //リボンタブ変更通知
            if (notifyTabIds.Count > 0)
            {
                //タブ更新
                CDtContextMenuViewModel.notifyRibbonTab(this.OwnerViewModel, notifyTabIds);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// リボンタブ変更通知
        /// </summary>
        /// <param name="i_browserViewModel">ブラウザビューモデル</param>
        /// <param name="i_notifyTabIds">リボンタブ有効無効変更対象リスト</param>
        private static void notifyRibbonTab(IDtBrowserInnerViewModel i_browserViewModel, IList<String> i_notifyTabIds)
        {
            // Static, so it depends only on its arguments; an owner that is not the main window
            // view model, or a null list, makes it a no-op.
            CDtMainWindowViewModel owner = i_browserViewModel as CDtMainWindowViewModel;

            if (owner != null && i_notifyTabIds != null)
            {
                // タブを追加する
                Collection<String> tabIds = new Collection<String>();

                // 現在表示されているタブを確認
                foreach (RibbonTab tab in ((CDtRibbonViewModelBaseCore)owner.RibbonViewModel).RibbonTabList)
                {
                    // Collects the IDs of tabs already in the ribbon, so only missing tabs are
                    // added. vm is used unchecked, so every tab must carry an
                    // IDtRibbonTabViewModel DataContext.
                    IDtRibbonTabViewModel vm = tab.DataContext as IDtRibbonTabViewModel;

                    tabIds.Add(vm.RibbonTabID);
                }

                // 表示すべきリボンタブ情報について、現在のリボンタブを確認して追加されたものがあれば非表示の状態で追加
                foreach (String id in i_notifyTabIds)
                {
                    // The test runs against the snapshot taken above. Removed IDs also pass
                    // through here, so a removed tab missing from the ribbon is still added to it.
                    if (!tabIds.Contains(id))
                    {                        
                        // The index is the current count, read on every call, so several new tabs
                        // land at the end in notify-list order.
                        owner.RibbonViewModel.AddRibbonTab(
                            id,
                            ((CDtRibbonViewModelBaseCore)owner.RibbonViewModel).RibbonTabList.Count,
                            false);
                    }
                }

                // タブ表示状態を更新
                bool isNeedReselectTab = false;
                // Each notified ID is compared with the seven known tab view models; an ID that
                // matches none of them only takes part in the add step above.
                foreach (String id in i_notifyTabIds)
                {
                    if (id == owner.RibbonViewModel.RibbonShareLibraryTabViewModel.RibbonTabID)
                    {
                        // IsVisible is raised before it is read, so bindings refresh against the
                        // current ContextTabIds and ModalTabIds.
                        owner.RibbonViewModel.RibbonShareLibraryTabViewModel.UpdatePropertyNotify("IsVisible");
                        // Any false result sets the flag, whether or not that tab was the selected
                        // one.
                        if (owner.RibbonViewModel.RibbonShareLibraryTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                    else if (id == owner.RibbonViewModel.RibbonRecycleBinTabViewModel.RibbonTabID)
                    {
                        owner.RibbonViewModel.RibbonRecycleBinTabViewModel.UpdatePropertyNotify("IsVisible");
                        if (owner.RibbonViewModel.RibbonRecycleBinTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                    else if (id == owner.RibbonViewModel.RibbonCategoryRecycleBinTabViewModel.RibbonTabID)
                    {
                        owner.RibbonViewModel.RibbonCategoryRecycleBinTabViewModel.UpdatePropertyNotify("IsVisible");
                        if (owner.RibbonViewModel.RibbonCategoryRecycleBinTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                    else if (id == owner.RibbonViewModel.RibbonFaxLibraryTabViewModel.RibbonTabID)
                    {
                        owner.RibbonViewModel.RibbonFaxLibraryTabViewModel.UpdatePropertyNotify("IsVisible");
                        if (owner.RibbonViewModel.RibbonFaxLibraryTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                    else if (id == owner.RibbonViewModel.RibbonMyTrayTabViewModel.RibbonTabID)
                    {
                        owner.RibbonViewModel.RibbonMyTrayTabViewModel.UpdatePropertyNotify("IsVisible");
                        if (owner.RibbonViewModel.RibbonMyTrayTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                    else if (id == owner.RibbonViewModel.RibbonPreviewTabViewModel.RibbonTabID)
                    {
                        owner.RibbonViewModel.RibbonPreviewTabViewModel.UpdatePropertyNotify("IsVisible");
                        if (owner.RibbonViewModel.RibbonPreviewTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                    else if (id == owner.RibbonViewModel.RibbonSearchTabViewModel.RibbonTabID)
                    {
                        owner.RibbonViewModel.RibbonSearchTabViewModel.UpdatePropertyNotify("IsVisible");
                        if (owner.RibbonViewModel.RibbonSearchTabViewModel.IsVisible == false)
                        {
                            isNeedReselectTab = true;
                        }
                    }
                }

                // バブルイベントで、表示しているコンテキストリボンタブが非表示になった場合は、リボンタブを再選択してクリックイベントを流す
                if (isNeedReselectTab == true)
                {
                    // Called at most once per notification, however many tabs turned invisible.
                    owner.RibbonViewModel.ReselectTab();
                }
            }
        }

        /// <summary>
        /// Add modal tab.
        /// </summary>
        /// <param name="i_addTab">Add tab id.</param>
        /// <param name="io_notifyTabIds">Context tab ids.</param>
        private bool addModalTab(String i_addTab, IList<String> io_notifyTabIds)
        {
            // Returns true only when the ID was newly registered; an ID that is already registered
            // changes nothing.
            bool isUpdate = false;

            // 登録に存在しないリボンタブ
            if (!Status.ModalTabIds.Contains(i_addTab))
            {
                Status.ModalTabIds.Add(i_addTab);    // タブID
                // Duplicate check so one notify list can be shared across several add and remove
                // calls.
                if (!io_notifyTabIds.Contains(i_addTab))
                {
                    io_notifyTabIds.Add(i_addTab);   // 通知情報
                }
                isUpdate = true;
            }

            return isUpdate;
        }

        /// <summary>
        /// Remove modal tab.
        /// </summary>
        /// <param name="i_removeTabs">Remove tab ids.</param>
        /// <param name="io_notifyTabIds">Context tab ids.</param>
        private bool removeModalTabs(IList<String> i_removeTabs, IList<String> io_notifyTabIds)
        {
            // Example: ModalTabIds {A, B} and i_removeTabs {B, C} give removeIDs {B}. B is removed
            // and notified and the method returns true; C is ignored because it is not registered.
            bool isUpdate = false;

            // 削除するタブ一覧を作る
            IList<String> removeIDs = new List<String>();
            // IDs are copied first so the removal loop below does not change the collection it is
            // enumerating.
            foreach (String id in Status.ModalTabIds)
            {
                if (i_removeTabs.Contains(id))
                {
                    removeIDs.Add(id);
                }
            }

            // コンテキストタブの削除
            foreach (String id in removeIDs)
            {
                // 登録中のリボンタブ
                if (Status.ModalTabIds.Contains(id))
                {
                    Status.ModalTabIds.Remove(id);    // タブID
                    if (!io_notifyTabIds.Contains(id))
                    {
                        io_notifyTabIds.Add(id);
                    }
                    isUpdate = true;
                }
            }

            return isUpdate;
        }

        /// <summary>
        /// Add context tab.
        /// </summary>
        /// <param name="i_addTab">Add tab id.</param>
        /// <param name="io_notifyTabIds">Context tab ids.</param>
        private bool addContextTab(String i_addTab, IList<String> io_notifyTabIds)
        {
            // Same contract as addModalTab, applied to Status.ContextTabIds.
            bool isUpdate = false;

            // 登録に存在しないリボンタブ
            if (!Status.ContextTabIds.Contains(i_addTab))
            {
                Status.ContextTabIds.Add(i_addTab);     //タブID
                // Skips IDs that an earlier helper call already put in the notify list.
                if (!io_notifyTabIds.Contains(i_addTab))
                {
                    io_notifyTabIds.Add(i_addTab);      //通知情報
                }
                isUpdate = true;
            }

            return isUpdate;
        }

        /// <summary>
        /// Remove context tab.
        /// </summary>
        /// <param name="i_removeTabs">Remove tab ids.</param>
        /// <param name="io_notifyTabIds">Context tab ids.</param>
        private bool removeContextTabs(IList<String> i_removeTabs, IList<String> io_notifyTabIds)
        {
            // Same two-pass removal as removeModalTabs, so Status.ContextTabIds is not changed
            // while it is enumerated.
            bool isUpdate = false;

            // 削除するタブ一覧を作る
            IList<String> removeIDs = new List<String>();
            foreach (String id in Status.ContextTabIds)
            {
                if (i_removeTabs.Contains(id))
                {
                    removeIDs.Add(id);
                }
            }

            // コンテキストタブの削除
            foreach (String id in removeIDs)
            {
                // 登録中のリボンタブ
                if (Status.ContextTabIds.Contains(id))
                {
                    // Removal is followed by a notify entry, so notifyRibbonTab refreshes the
                    // removed tab's visibility.
                    Status.ContextTabIds.Remove(id);    //タブID
                    if (!io_notifyTabIds.Contains(id))
                    {
                        io_notifyTabIds.Add(id);      //通知情報
                    }
                    isUpdate = true;
                }
            }

            return isUpdate;
        }

        /// <summary>
        /// Clear context tabs.
        /// </summary>
        /// <param name="io_notifyTabIds">Context tab ids.</param>
        private bool clearContextTabs(IList<String> io_notifyTabIds)
        {
            // Returns false and notifies nothing when no context tab is registered.
            bool isUpdate = false;

            // コンテキストタブが1つでも登録されている場合
            if (Status.ContextTabIds.Count > 0)
            {
                // 通知リストに登録IDを全て登録
                foreach (String searchContext in Status.ContextTabIds)
                {
                    // Appended without a duplicate check. Every call in this class passes a notify
                    // list that is still empty at that point, so no ID appears twice.
                    io_notifyTabIds.Add(searchContext);
                }

                // タブ情報に変更があったのでupdateをtrue 
                isUpdate = true;

                // コンテキストタブ一覧の初期化
                Status.ContextTabIds.Clear();
            }

            return isUpdate;
        }

        /// <summary>
        /// 共有ボリュームリボンタブの表示状態更新
        /// </summary>
        /// <param name="io_removeTabIds">削除対象リボンタブID一覧</param>
        /// <param name="io_notifyTabIds">リボンタブ更新一覧</param>
        /// <returns>リボンタブ更新有無</returns>
        private bool updateSharedLibrary(IList<String> io_removeTabIds, IList<String> io_notifyTabIds)
        {
            // Only the add path can make this true; the remove path just appends to
            // io_removeTabIds and leaves removal and notification to the caller's
            // removeContextTabs.
            bool isUpdate = false;

            // ステータスのノード情報取得
            if (Status.FileListData.ParentNode != null &&
                Status.FileListData.ParentNode.LogicalRootNode != null)
            {
                // The logical root's ViewItem must implement IDtRootItemConnectInfo, because the
                // as-cast result is dereferenced without a check.
                IDtRootItemConnectInfo rootInfo = Status.FileListData.ParentNode.LogicalRootNode.ViewItem as IDtRootItemConnectInfo;

                // 表示中で、接続していない（未接続）
                if (Status.ContextTabIds.Contains("RibbonShareLibraryTabKey") &&
                    rootInfo.CanConnect == false)
                {
                    // リストに登録して暗にいったん消す
                    io_removeTabIds.Add("RibbonShareLibraryTabKey");
                }
                // 接続している
                else if (rootInfo.CanConnect == true)
                {
                    // 必要ならキャビネット専用リボンを表示
                    isUpdate |= this.addContextTab("RibbonShareLibraryTabKey", io_notifyTabIds);
                }
            }

            // Example: tab shown and CanConnect false appends the key and returns false; tab not
            // shown and CanConnect true registers and notifies it and returns true; tab not shown
            // and CanConnect false does nothing.
            return isUpdate;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Detaches both event handlers, so Status and the main window no longer reach this
            // instance through them.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Executed in Dispose() function.
        /// </summary>
        /// <param name="disposing">If true then dispose all handle.</param>
        internal void Dispose(bool disposing)
        {
            // With false nothing is done, because event detachment is the only cleanup.
            if (disposing)
            {
                ((CDtViewModelBase)Status).PropertyChanged -= statusPropertyChanged;

                // Same cast as in the constructor, so only a handler that was attached is removed.
                CDtMainWindowViewModel owner = OwnerViewModel as CDtMainWindowViewModel;
                if (owner != null)
                {
                    owner.PropertyChanged -= mainWindowViewModelPropertyChanged;
                }
            }
        }

        #endregion

        #region コンテキストメニューのアイテムを再作成する

        /// <summary>
        /// キャビネットフォルダ用のコンテキストメニュー作成
        /// </summary>
        private void setCabinet()
        {
            // All six XML nodes are read now, on the calling thread, while the menus are refilled
            // later inside the dispatched action.
            IXPathNavigable naviFolderNode = OwnerViewModel.ContextMenuXmlDocument.NavigationFolderXmlRootNode;
            IXPathNavigable unselectNode = OwnerViewModel.ContextMenuXmlDocument.FileListCabinetUnselectXmlRootNode;
            IXPathNavigable fileNode = OwnerViewModel.ContextMenuXmlDocument.FileListCabinetFileXmlRootNode;
            IXPathNavigable folderNode = OwnerViewModel.ContextMenuXmlDocument.FileListCabinetFolderXmlRootNode;
            IXPathNavigable mixNode = OwnerViewModel.ContextMenuXmlDocument.FileListCabinetMixtureItemsXmlRootNode;
            IXPathNavigable recycleBinNode = OwnerViewModel.ContextMenuXmlDocument.FileListCabinetRecycleBinItemXmlRootNode;

            Action action = () =>
            {
                // Status.InvalidCommandIds and the menu properties are read when the action runs,
                // not when it is queued, so the latest list and the current parent-node state are
                // used.
                CDtMenuItemCreater.SetContextMenuItem(naviFolderNode, this.NaviFolderContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                // FLVUnselectContextMenu, FLVFileContextMenu and FLVFolderContextMenu give null
                // while the file list has no parent node, and that null reaches SetContextMenuItem
                // as the menu argument.
                CDtMenuItemCreater.SetContextMenuItem(unselectNode, this.FLVUnselectContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(fileNode, this.FLVFileContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(folderNode, this.FLVFolderContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                // The mix and recycle-bin menus have no parent-node guard, so they are always
                // passed as instances.
                CDtMenuItemCreater.SetContextMenuItem(mixNode, this.FLVMixContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(recycleBinNode, this.FLVRecycleBinContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                return;
            };
            // BeginInvoke queues the refill on the owner window's dispatcher and returns at once,
            // so the menus are not yet updated when setCabinetContextMenu returns.
            OwnerViewModel.OwnerWindow.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// 分類フォルダ用のコンテキストメニュー作成
        /// </summary>
        private void setCategory()
        {
            // Category roots refill only the unselect and file menus; the folder, mix and
            // recycle-bin menus keep their earlier contents.
            IXPathNavigable unselectNode = OwnerViewModel.ContextMenuXmlDocument.FileListCategoryUnselectXmlRootNode;
            IXPathNavigable fileNode = OwnerViewModel.ContextMenuXmlDocument.FileListCategoryFileXmlRootNode;
            
            Action action = () =>
            {
                CDtMenuItemCreater.SetContextMenuItem(unselectNode, this.FLVUnselectContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(fileNode, this.FLVFileContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                return;
            };

            // Queued like the cabinet refill; events that follow each other quickly queue one
            // refill each, run in order.
            OwnerViewModel.OwnerWindow.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// キャビネット検索モード用のコンテキストメニュー作成
        /// </summary>
        private void setSearch()
        {
            // Cabinet search mode refills four file-list menus from search nodes and leaves the
            // navigation folder and recycle-bin menus alone.
            IXPathNavigable unselectNode = OwnerViewModel.ContextMenuXmlDocument.FileListSearchUnselectXmlRootNode;
            IXPathNavigable fileNode = OwnerViewModel.ContextMenuXmlDocument.FileListSearchFileXmlRootNode;
            IXPathNavigable folderNode = OwnerViewModel.ContextMenuXmlDocument.FileListSearchFolderXmlRootNode;
            IXPathNavigable mixNode = OwnerViewModel.ContextMenuXmlDocument.FileListSearchMixtureItemsXmlRootNode;

            Action action = () =>
            {
                CDtMenuItemCreater.SetContextMenuItem(unselectNode, this.FLVUnselectContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(fileNode, this.FLVFileContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(folderNode, this.FLVFolderContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(mixNode, this.FLVMixContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                return;
            };

            // Same deferred refill on the owner window's dispatcher.
            OwnerViewModel.OwnerWindow.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// 分類フォルダ検索モード用のコンテキストメニュー作成
        /// </summary>
        private void setCategorySearch()
        {
            // Category search mode refills only the unselect and file menus, as setCategory does,
            // but from search nodes.
            IXPathNavigable unselectNode = OwnerViewModel.ContextMenuXmlDocument.FileListCategorySearchUnselectXmlRootNode;
            IXPathNavigable fileNode = OwnerViewModel.ContextMenuXmlDocument.FileListCategorySearchFileXmlRootNode;

            Action action = () =>
            {
                CDtMenuItemCreater.SetContextMenuItem(unselectNode, this.FLVUnselectContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                CDtMenuItemCreater.SetContextMenuItem(fileNode, this.FLVFileContextMenu, Status.InvalidCommandIds, OwnerViewModel);
                return;
            };

            // Queued on the owner window's dispatcher like the other refills.
            OwnerViewModel.OwnerWindow.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// ブラウザ種類別の無効コマンド一覧作成
        /// </summary>
        /// <param name="i_browserType">ブラウザ種類</param>
        /// <returns>無効コマンド一覧</returns>
        private static IList<DtCommandId> createInvalidCommandIds(DtBrowserType i_browserType)
        {
            // The result is null, meaning no command is disabled, for every browser type except
            // FolderBrowserDialog.
            IList<DtCommandId> invalidIDs = null;

            // 分類フォルダブラウザの場合
            if (DtBrowserType.FolderBrowserDialog.Equals(i_browserType))
            {
                // A new collection is created on each call, so menus never share one list.
                // Example: FolderBrowserDialog gives {CMDID_NAVI_ADDOPTION}; MainBrowser gives
                // null.
                invalidIDs = new Collection<DtCommandId>();
                // 保存した検索オプション
                invalidIDs.Add(DtCommandId.CMDID_NAVI_ADDOPTION);
            }

            // Either null or a one-element collection; no other result is possible.
            return invalidIDs;
        }

        #endregion
    }
}
