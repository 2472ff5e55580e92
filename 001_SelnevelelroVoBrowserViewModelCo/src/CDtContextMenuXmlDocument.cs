/*
 * Returns the root of an XML context-menu definition for each screen situation. The caller chooses
 * the situation by picking one of the instance properties. The static readonly fields build the
 * file paths once, at type initialization, by appending a file name to
 * CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH. Each property getter passes one path
 * to CDtXmlFileAccess.GetProgramData and returns that call's result unchanged. No property touches
 * instance state, so every instance behaves alike and no setup or call order is needed. Nothing is
 * stored here, so every property read makes a fresh GetProgramData call.
 */
using System;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common {
   /// <summary>
   /// XMLファイルからContextMenuInfoオブジェクトインスタンスを構築します。
   /// </summary>
   public class CDtContextMenuXmlDocument {

      #region プロパティ

      /// <summary>
      /// Each path is plain string concatenation, and no separator is inserted. For a folder text
      /// F, the result is F followed directly by "CabinetCanConnectContextMenuList.xml", so F must
      /// already end with whatever the lookup expects between folder and file. These are static
      /// readonly rather than const, so the concatenation runs once when the type initializes, and
      /// code in other assemblies reads the value at run time instead of compiling it in.
      /// </summary>
      public static readonly String CABINET_CANCONNECT_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CabinetCanConnectContextMenuList.xml");
      /// <summary>
      /// The plain cabinet tree menu, read by NavigationCabinetXmlRootNode. The can-connect variant
      /// above is a separate file, and choosing between the two is left to the caller.
      /// </summary>
      public static readonly String CABINET_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CabinetContextMenuList.xml");
      /// <summary>
      /// Read by NavigationSiteXmlRootNode for the tree. The file-list site menus use the
      /// UNSELECTION_SITE_ and SELECT_SITE_CABINET_ fields instead.
      /// </summary>
      public static readonly String SITE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SiteContextMenuList.xml");
      /// <summary>
      /// Despite the SEARCH_TAB name, this path is what NavigationSearchConditionXmlRootNode
      /// returns.
      /// </summary>
      public static readonly String SEARCH_TAB_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SearchTabContextMenuList.xml");
      public static readonly String FAX_LIBRARY_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "FaxLibraryContextMenuList.xml");
      /// <summary>
      /// The field name says FAX_LIBRARY_SUBTREE, but the file is "SubTreeContextMenuList.xml",
      /// whose name has no library part. NavigationFaxLibrarySubTreeXmlRootNode reads it.
      /// </summary>
      public static readonly String FAX_LIBRARY_SUBTREE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SubTreeContextMenuList.xml");
      public static readonly String CABINET_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CabinetFolderContextMenuList.xml");
      /// <summary>
      /// The name drops CONTEXT, unlike the file name. This field serves only the tree's
      /// recycle-bin node through NavigationRecycleBinXmlRootNode. The file-list recycle-bin menus
      /// use the UNSELECT_ and SELECT_ recycle-bin fields further down.
      /// </summary>
      public static readonly String CABINET_RECYCLE_BIN_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CabinetRecycleBinContextMenuList.xml");
      /// <summary>
      /// The tree-node check-out folder menu. The file-list check-out menus have their own
      /// UNSELECTION_ and SELECT_ fields.
      /// </summary>
      public static readonly String CHECKOUT_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CheckOutFolderContextMenuList.xml");
      public static readonly String UNSELECTION_SITE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionSiteContextMenuList.xml");
      public static readonly String UNSELECTION_CABINET_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCabinetContextMenuList.xml");
      /// <summary>
      /// Read by FileListViewSelectSiteItemXmlRootNode, even though the field name mentions a
      /// cabinet and the property name does not.
      /// </summary>
      public static readonly String SELECT_SITE_CABINET_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectSiteCabinetContextMenuList.xml");
      /// <summary>
      /// This field and the two after it split a file-list selection three ways: folders only,
      /// files only, or a mix of both.
      /// </summary>
      public static readonly String SELECT_CABINET_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCabinetFolderContextMenuList.xml");
      public static readonly String SELECT_CABINET_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCabinetFileContextMenuList.xml");
      public static readonly String SELECT_CABINET_ITEMS_MIXTURE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCabinetItemsMixtureContextMenuList.xml");
      public static readonly String UNSELECTION_CATEGORY_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCategoryContextMenuList.xml");
      public static readonly String SELECT_CATEGORY_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCategoryFileContextMenuList.xml");
      /// <summary>
      /// This field uses the prefix UNSELECT_, while most no-selection fields use UNSELECTION_.
      /// Search for both spellings when looking for one.
      /// </summary>
      public static readonly String UNSELECT_CABINET_RECYCLE_BIN_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCabinetRecycleBinContextMenuList.xml");
      /// <summary>
      /// This field goes to FileListCabinetRecycleBinItemXmlRootNode, and the _ITEM_ field below
      /// goes to FileListViewSelectRecycleBinItemXmlRootNode. The property names do not line up
      /// with the field names, so check each getter before swapping either.
      /// </summary>
      public static readonly String SELECT_CABINET_RECYCLE_BIN_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCabinetRecycleBinContextMenuList.xml");
      public static readonly String SELECT_CABINET_RECYCLE_BIN_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCabinetRecycleBinItemContextMenuList.xml");
      public static readonly String UNSELECTION_CHECK_OUT_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCheckOutFolderContextMenuList.xml");
      /// <summary>
      /// The check-out folder has three selected-item files: this generic one, plus Home and
      /// NetworkDirect. Each has its own property.
      /// </summary>
      public static readonly String SELECT_CHECK_OUT_FOLDER_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCheckOutFolderItemContextMenuList.xml");
      public static readonly String SELECT_CHECK_OUT_FOLDER_HOME_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCheckOutFolderHomeItemContextMenuList.xml");
      public static readonly String SELECT_CHECK_OUT_FOLDER_NETWORKDIRECT_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCheckOutFolderNetworkDirectItemContextMenuList.xml");
      /// <summary>
      /// The three SELECT_SEARCH_CABINET_ fields mirror the SELECT_CABINET_ folder, file and
      /// mixture fields, but they serve the search-window properties.
      /// </summary>
      public static readonly String SELECT_SEARCH_CABINET_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectSearchCabinetFolderContextMenuList.xml");
      public static readonly String SELECT_SEARCH_CABINET_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectSearchCabinetFileContextMenuList.xml");
      public static readonly String SELECT_SEARCH_CABINET_ITEMS_MIXTURE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectSearchCabinetItemsMixtureContextMenuList.xml");
      public static readonly String UNSELECTION_CABINET_SEARCH_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCabinetSearchContextMenuList.xml");
      /// <summary>
      /// This file and the UNSELECTION_CATEGORY_SEARCH_ one below cover category items inside the
      /// search window. The non-search category fields are separate.
      /// </summary>
      public static readonly String SELECT_SEARCH_CATEGORY_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectSearchCategoryFileContextMenuList.xml");
      public static readonly String UNSELECTION_CATEGORY_SEARCH_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCategorySearchContextMenuList.xml");
      public static readonly String UNSELECTION_WORKING_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionWorkingFolderContextMenuList.xml");
      public static readonly String SELECT_WORKING_FOLDER_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectWorkingFolderItemContextMenuList.xml");
      public static readonly String UNSELECTION_FAX_LIBRARY_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionFaxLibraryContextMenuList.xml");
      public static readonly String SELECT_FAX_LIBRARY_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectFaxLibraryItemContextMenuList.xml");
      /// <summary>
      /// The category fields parallel the cabinet ones: a can-connect file and a plain one, read by
      /// separate properties.
      /// </summary>
      public static readonly String CATEGORY_CANCONNECT_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CategoryCanConnectContextMenuList.xml");
      public static readonly String CATEGORY_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CategoryContextMenuList.xml");
      /// <summary>
      /// NEW_SEARCH_ITEM and SEARCH_ITEM are distinct files, read by
      /// NavigationCategoryNewSearchItemXmlRootNode and NavigationCategorySearchItemXmlRootNode
      /// respectively.
      /// </summary>
      public static readonly String CATEGORY_NEW_SEARCH_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CategoryNewSearchItemContextMenuList.xml");
      public static readonly String CATEGORY_SEARCH_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CategorySearchItemContextMenuList.xml");
      /// <summary>
      /// Like the cabinet recycle-bin field, this name drops CONTEXT. It serves
      /// NavigationCategoryRecycleBinXmlRootNode.
      /// </summary>
      public static readonly String CATEGORY_RECYCLE_BIN_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "CategoryRecycleBinContextMenuList.xml");
      public static readonly String UNSELECT_CATEGORY_RECYCLE_BIN_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "UnselectionCategoryRecycleBinContextMenuList.xml");
      public static readonly String SELECT_CATEGORY_RECYCLE_BIN_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "SelectCategoryRecycleBinItemContextMenuList.xml");
      /// <summary>
      /// Read by DragDropXmlRootNode. That property sits after the region holding the other
      /// properties closes, but it is an ordinary instance property like them.
      /// </summary>
      public static readonly String DRAG_AND_DROP_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "DragAndDropContextMenuList.xml");
      /// <summary>
      /// Read by FileListViewColumnXmlRootNode, the menu for the file-list header.
      /// </summary>
      public static readonly String COLUMN_CONTEXT_MENU_LIST_XML_FILE_NAME = (CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "ColumnContextMenuList.xml");
      /// <summary>
      /// Unlike every other path field, this one holds only the bare file name with no
      /// LOCALIZE_XML_DATA_FOLDER_PATH prefix. Lowercase string is the same type as String.
      /// </summary>
      public static readonly string CABINET_CONTEXT_MENU_VISIBILITY_CHANGE_LIST_XML_FILE_NAME = "CabinetContextMenuVisibilityChangeList.xml";
      #region 空欄タブX
      /// <summary>
      /// 空欄タブのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable BlankTabContextMenuListXmlRootNode {
         // This is the only getter that passes a literal instead of a field. The literal has no
         // folder prefix, so the lookup receives just the file name, while every other getter
         // sends a prefixed path.
         get { return CDtXmlFileAccess.GetProgramData("CabinetTabBlankContextMenuList.xml"); }
      }
      #endregion
      #region 他組織
      /// <summary>
      /// 他組織のコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationCabinetCanConnectXmlRootNode {
         // IXPathNavigable exposes only CreateNavigator, so callers walk the menu items through
         // the navigator it returns. Nothing is cached here, so whether two reads return the same
         // object depends on GetProgramData alone.
         get { return CDtXmlFileAccess.GetProgramData(CABINET_CANCONNECT_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region サイト
      /// <summary>
      /// サイトのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationSiteXmlRootNode {
         // The tree menu for a site node. The file-list counterparts are
         // FileListViewUnselectionSiteXmlRootNode and FileListViewSelectSiteItemXmlRootNode.
         get { return CDtXmlFileAccess.GetProgramData(SITE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region 文書キャビネット
      /// <summary>
      /// 文書キャビネットのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationCabinetXmlRootNode {
         // The same file is never returned by two properties, so changing this path affects only
         // callers of this property.
         get { return CDtXmlFileAccess.GetProgramData(CABINET_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region キャビネットフォルダ
      /// <summary>
      /// キャビネットフォルダのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationFolderXmlRootNode {
         // The tree menu for a cabinet folder node. File-list folder selections use
         // FileListCabinetFolderXmlRootNode instead.
         get { return CDtXmlFileAccess.GetProgramData(CABINET_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region ごみ箱
      /// <summary>
      /// ごみ箱のコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationRecycleBinXmlRootNode {
         // The tree-node recycle bin. File-list recycle-bin menus use different files.
         get { return CDtXmlFileAccess.GetProgramData(CABINET_RECYCLE_BIN_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region キャビネットCheckOutフォルダ
      /// <summary>
      /// キャビネットCheckOutフォルダのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationCheckoutFolderXmlRootNode {
         // Tree-node check-out folder. The file-list check-out menus come from the unselection and
         // three selected-item properties further down.
         get { return CDtXmlFileAccess.GetProgramData(CHECKOUT_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region 書庫
      /// <summary>
      /// 書庫のコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationFaxLibraryXmlRootNode {
         // The library node itself. Items beneath it use the SubTree file returned by the next
         // property.
         get { return CDtXmlFileAccess.GetProgramData(FAX_LIBRARY_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region 書庫配下フォルダ／ファイル
      /// <summary>
      /// 書庫配下アイテム（フォルダ、ファイル）のコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable NavigationFaxLibrarySubTreeXmlRootNode {
         // Returns "SubTreeContextMenuList.xml" under the folder prefix.
         get { return CDtXmlFileAccess.GetProgramData(FAX_LIBRARY_SUBTREE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region 検索条件登録タブ
      /// <summary>
      /// 検索条件タブのコンテキストメニュー（ルート）を取得します
      /// </summary>
      public IXPathNavigable NavigationSearchConditionXmlRootNode {
         // Backed by the SEARCH_TAB field, although the property name says SearchCondition.
         get { return CDtXmlFileAccess.GetProgramData(SEARCH_TAB_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region カテゴリ接続
      /// <summary>
      /// カテゴリーが接続できる場合のコンテキストメニュー（ルート）を取得します
      /// </summary>
      public IXPathNavigable NavigationCategoryCanConnectXmlRootNode {
         // Category counterpart of NavigationCabinetCanConnectXmlRootNode. Choosing between this
         // and NavigationCategoryXmlRootNode is left to the caller.
         get { return CDtXmlFileAccess.GetProgramData(CATEGORY_CANCONNECT_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region カテゴリ
      /// <summary>
      /// カテゴリーのコンテキストメニュー（ルート）を取得します
      /// </summary>
      public IXPathNavigable NavigationCategoryXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(CATEGORY_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region 新条件追加アイテム
      /// <summary>
      /// カテゴリー内の検索条件登録ボタンのコンテキストメニュー（ルート）を取得します
      /// </summary>
      public IXPathNavigable NavigationCategoryNewSearchItemXmlRootNode {
         // The item for adding a new search condition gets its own file, separate from already
         // registered conditions.
         get { return CDtXmlFileAccess.GetProgramData(CATEGORY_NEW_SEARCH_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region カテゴリー直下：検索条件登録済みアイテム
      /// <summary>
      /// カテゴリー直下の検索条件登録済みアイテムのコンテキストメニュー（ルート）を取得します
      /// </summary>
      public IXPathNavigable NavigationCategorySearchItemXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(CATEGORY_SEARCH_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region カテゴリのゴミ箱
      /// <summary>
      /// カテゴリー内のゴミ箱のコンテキストメニュー（ルート）を取得します
      /// </summary>
      public IXPathNavigable NavigationCategoryRecycleBinXmlRootNode {
         // The recycle bin inside a category. The file-list category recycle-bin menus have their
         // own two properties.
         get { return CDtXmlFileAccess.GetProgramData(CATEGORY_RECYCLE_BIN_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region ファイルリスト：キャビネットツリー選択なし
      /// <summary>
      /// ファイルリストでキャビネットツリーに何も選択されていないときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCabinetUnselectXmlRootNode {
         // The file-list properties come in pairs: an unselection file for a right-click with
         // nothing selected, and one or more selection files.
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_CABINET_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region ファイルリスト：キャビネットフォルダ
      /// <summary>
      /// ファイルリストでキャビネットフォルダが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCabinetFolderXmlRootNode {
         // Used when the selection holds only folders. Files only and mixed selections have the
         // next two properties.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CABINET_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト：キャビネットファイル
      /// <summary>
      /// ファイルリストでキャビネットファイルが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCabinetFileXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CABINET_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト：キャビネットフォルダ／ファイル混在
      /// <summary>
      /// ファイルリストでキャビネットフォルダ／ファイルが混在して複数選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCabinetMixtureItemsXmlRootNode {
         // The mixture file covers a multiple selection that holds both folders and files.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CABINET_ITEMS_MIXTURE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト：ごみ箱
      /// <summary>
      /// ファイルリストでごみ箱が選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCabinetRecycleBinItemXmlRootNode {
         // Despite the Item in the property name, this returns the SELECT_CABINET_RECYCLE_BIN
         // file, not the _ITEM_ one.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CABINET_RECYCLE_BIN_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト：ごみ箱：選択なし
      /// <summary>
      /// ファイルリストでごみ箱が選択されていないときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListViewUnselectionRecycleBinXmlRootNode {
         // The name starts FileListView, unlike FileListCabinetRecycleBinItemXmlRootNode above,
         // and it uses the UNSELECT_ field.
         get { return CDtXmlFileAccess.GetProgramData(UNSELECT_CABINET_RECYCLE_BIN_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト：ごみ箱：ごみ箱の要素選択時
      /// <summary>
      /// ファイルリストでごみ箱内のファイルorフォルダーが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListViewSelectRecycleBinItemXmlRootNode {
         // This returns the SELECT_CABINET_RECYCLE_BIN_ITEM file, the one a property name with
         // Item might be expected to use above.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CABINET_RECYCLE_BIN_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region カテゴリキャビネットツリー選択なし
      /// <summary>
      /// ファイルリストでカテゴリキャビネットツリーに何も選択されていないときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCategoryUnselectXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_CATEGORY_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region カテゴリキャビネットファイル選択時
      /// <summary>
      /// ファイルリストでカテゴリキャビネットファイルが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCategoryFileXmlRootNode {
         // Category file lists have no folder or mixture variants here, only this file-selection
         // menu and the unselection one above.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CATEGORY_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region カテゴリー内のゴミ箱：フォルダー選択なし
      /// <summary>
      /// カテゴリー内のゴミ箱が選択されていないときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListViewUnselectionCategoryRecycleBinXmlRootNode {
         // Backed by the UNSELECT_CATEGORY_ field, which uses the shorter prefix.
         get { return CDtXmlFileAccess.GetProgramData(UNSELECT_CATEGORY_RECYCLE_BIN_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region カテゴリー内のゴミ箱：ゴミ箱の要素選択時
      /// <summary>
      /// カテゴリー内のゴミ箱内のファイルorフォルダーが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListViewSelectCategoryRecycleBinItemXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CATEGORY_RECYCLE_BIN_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region 検索ウィンドウキャビネットツリー選択なし
      /// <summary>
      /// 検索ウィンドウでキャビネットツリーに何も選択されていないときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListSearchUnselectXmlRootNode {
         // The search-window properties keep the FileListSearch prefix, but they read the
         // UNSELECTION_CABINET_SEARCH_ and SELECT_SEARCH_ fields.
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_CABINET_SEARCH_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region 検索ウィンドウキャビネットフォルダ
      /// <summary>
      /// 検索ウィンドウでキャビネットフォルダが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListSearchFolderXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_SEARCH_CABINET_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region 検索ウィンドウキャビネットファイル
      /// <summary>
      /// 検索ウィンドウでキャビネットファイルが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListSearchFileXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_SEARCH_CABINET_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region 検索ウィンドウキャビネットフォルダ／ファイル混在
      /// <summary>
      /// 検索ウィンドウでキャビネットフォルダ／ファイルが混在して複数選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListSearchMixtureItemsXmlRootNode {
         // The search-window mixture file for a selection that holds both folders and files.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_SEARCH_CABINET_ITEMS_MIXTURE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
      #region カテゴリ検索ウィンドウキャビネットツリー選択なし
      /// <summary>
      /// 検索ウィンドウでカテゴリキャビネットツリーに何も選択されていないときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCategorySearchUnselectXmlRootNode {
         // Category search has only unselection and file-selection menus, like the non-search
         // category file list.
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_CATEGORY_SEARCH_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region カテゴリ検索ウィンドウキャビネットファイル選択時
      /// <summary>
      /// 検索ウィンドウでカテゴリキャビネットファイルが選択されているときのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListCategorySearchFileXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_SEARCH_CATEGORY_FILE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion


      #region ファイルリスト：ビュー
      /// <summary>
      /// ファイルリストヘッダのコンテキストメニュータート要素を取得します。
      /// </summary>
      public IXPathNavigable FileListViewColumnXmlRootNode {
         // The header menu, independent of what is selected in the list.
         get { return CDtXmlFileAccess.GetProgramData(COLUMN_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： 作業フォルダ無し
      /// <summary>
      /// ファイルリスト上に、作業フォルダが無いときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewUnselectionWorkingFolderXmlRootNode {
         // The working folder has one unselection file and one selected-item file, with no split
         // by item kind.
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_WORKING_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： 作業フォルダ有り
      /// <summary>
      /// ファイルリスト上に、作業フォルダのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewSelectWorkingFolderItemXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_WORKING_FOLDER_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： Checkoutフォルダ無し
      /// <summary>
      /// ファイルリスト上に、Checkoutフォルダが無いときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewUnselectionCheckoutFolderXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_CHECK_OUT_FOLDER_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： Checkoutフォルダ有り

      /// <summary>
      /// ファイルリスト上に、Checkoutフォルダが有るときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewSelectCheckoutFolderItemXmlRootNode {
         // The generic check-out item menu. Home and NetworkDirect items have the two properties
         // below.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CHECK_OUT_FOLDER_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： Checkoutフォルダ有り Home

      /// <summary>
      /// ファイルリスト上に、Checkout_ホームフォルダが有るときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewSelectCheckoutFolderHomeItemXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CHECK_OUT_FOLDER_HOME_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： Checkoutフォルダ有り NetworkDirect
      /// <summary>
      /// ファイルリスト上に、Checkout_ネットワーク直下フォルダが有るときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewSelectCheckoutFolderNetworkDirectItemXmlRootNode {
         // The field name spells NETWORKDIRECT as one word, while the file uses NetworkDirect.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_CHECK_OUT_FOLDER_NETWORKDIRECT_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： 書庫フォルダ無し
      /// <summary>
      /// ファイルリスト上に、書庫フォルダが無いときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewUnselectionFaxLibraryXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_FAX_LIBRARY_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： 書庫フォルダ有り
      /// <summary>
      /// ファイルリスト上に、書庫フォルダが有るときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewSelectFaxLibraryItemXmlRootNode {
         // The library file list has one unselection file and one selected-item file.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_FAX_LIBRARY_ITEM_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： サイト無し
      /// <summary>
      /// ファイルリスト上に、選択サイト無し時のコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewUnselectionSiteXmlRootNode {
         get { return CDtXmlFileAccess.GetProgramData(UNSELECTION_SITE_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #region ファイルリスト： サイト
      /// <summary>
      /// ファイルリスト上に、サイト下のキャビネットが選択されているときのコンテキストメニュー
      /// </summary>
      public IXPathNavigable FileListViewSelectSiteItemXmlRootNode {
         // Reads SELECT_SITE_CABINET_, so the site menu's selected case is a cabinet under the
         // site.
         get { return CDtXmlFileAccess.GetProgramData(SELECT_SITE_CABINET_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion

      #endregion
      #region D&D
      /// <summary>
      /// D&Dのコンテキストメニュー項目を取得します。
      /// </summary>
      public IXPathNavigable DragDropXmlRootNode {
         // Drag-and-drop menu items, from DRAG_AND_DROP_CONTEXT_MENU_LIST_XML_FILE_NAME.
         get { return CDtXmlFileAccess.GetProgramData(DRAG_AND_DROP_CONTEXT_MENU_LIST_XML_FILE_NAME); }
      }
      #endregion
   }
}
