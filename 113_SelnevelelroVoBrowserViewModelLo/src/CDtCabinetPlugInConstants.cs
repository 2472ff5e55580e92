using System.Windows.Forms;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CabinetPluginの定数を纏めたクラスです。
    /// </summary>
    public static class CDtCabinetPlugInConstants
    {
        // ****************************************************
        // Define Constants
        // ****************************************************
        #region " Constants"

        /// <summary>
        /// CabinetPlugIn.DLLの名称です[文字列]。
        /// </summary>
        public const string PLUG_IN_NAME = "CabinetPlugIn";

        /// <summary>
        /// アクセス情報プラグインの名称(ローカル)です[文字列]。
        /// </summary>
        public const string ACCESSINFO_PLUG_IN_NAME_LOCAL = "Selnevel.elroVo.DMS.Local.CDtAccessInfo";

        /// <summary>
        /// アクセス情報プラグインの名称(NewDM)です[文字列]。
        /// </summary>
        public const string ACCESSINFO_PLUG_IN_NAME_NEWDM = "Selnevel.elroVo.DMS.NewDM.CDtAccessInfo";

        /// <summary>
        /// アクセス情報プラグインの名称(サンプルライブラリ用)です[文字列]。
        /// </summary>
        public const string ACCESSINFO_PLUG_IN_NAME_SAMPLE = "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo";

        /// <summary>
        /// アクセス情報プラグインの名称(ＦＡＸライブラリ用)です[文字列]。
        /// </summary>
        public const string ACCESSINFO_PLUG_IN_NAME_FAX = "Selnevel.elroVo.DMS.Fax.CDtAccessInfo";


        /// <summary>
        /// 既定のキャビネットのFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CABINET_FILELISTVIEW_COLUMN_XML_FILE_NAME = "DefaultFileListViewCabinetColumnInfo.xml";

        /// <summary>
        /// 既定のサイトのFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_SITE_FILELISTVIEW_COLUMN_XML_FILE_NAME = "DefaultFileListViewSiteColumnInfo.xml";

        /// <summary>
        /// 既定のカテゴリのFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CATEGORY_FILELISTVIEW_COLUMN_XML_FILE_NAME = "DefaultFileListViewCategoryColumnInfo.xml";

        /// <summary>
        /// 既定のチェックアウト済みフォルダのFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CHECKOUT_FOLDER_FILELISTVIEW_COLUMN_XML_NAME = "DefaultFileListViewCheckoutFolderColumnInfo.xml";

        /// <summary>
        /// 既定の作業中フォルダのFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_WORKING_FOLDER_FILELISTVIEW_COLUMN_XML_NAME = "DefaultFileListViewWorkingFolderColumnInfo.xml";

        /// <summary>
        /// 既定のFAXライブラリのFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_FAX_FILELISTVIEW_COLUMN_XML_FILE_NAME = "DefaultFileListViewFAXColumnInfo.xml";

        /// <summary>
        /// 既定のごみ箱のFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_RECYCLEBIN_FILELISTVIEW_COLUMN_XML_FILE_NAME = "DefaultFileListViewRecycleBinColumnInfo.xml";

        /// <summary>
        /// 既定のカテゴリのごみ箱のFileListViewColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CATEGORY_RECYCLEBIN_FILELISTVIEW_COLUMN_XML_FILE_NAME = "DefaultFileListViewCategoryRecycleBinColumnInfo.xml";

        /// <summary>
        /// 既定のRecipientListのColumn情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_RECIPIENT_LIST_COLUMN_XML_FILE_NAME = "DefaultRecipientListColumnInfo.xml";

        /// <summary>
        /// PreServicePackFileListView Site Column Info XML Name
        /// </summary>
        public const string SITE_FILELISTVIEW_COLUMN_XML_FILE_NAME = "FileListViewSiteColumnInfo.xml";

        /// <summary>
        /// PreServicePackFileListView Cabinet Column Info XML Name
        /// </summary>
        public const string CABINET_FILELISTVIEW_COLUMN_XML_FILE_NAME = "FileListViewCabinetColumnInfo.xml";

        /// <summary>
        /// FileListView Category Column Info XML Name
        /// </summary>
        public const string CATEGORY_FILELISTVIEW_COLUMN_XML_FILE_NAME = "FileListViewCategoryColumnInfo.xml";

        /// <summary>
        /// 既定のチェックアウト済みフォルダのFileListViewColumn情報xmlファイル名
        /// </summary>
        public const string CHECKOUT_FOLDER_FILELISTVIEW_COLUMN_XML_NAME = "FileListViewCheckoutFolderColumnInfo.xml";

        /// <summary>
        /// 既定の作業中フォルダのFileListViewColumn情報xmlファイル名
        /// </summary>
        public const string WORKING_FOLDER_FILELISTVIEW_COLUMN_XML_NAME = "FileListViewWorkingFolderColumnInfo.xml";

        /// <summary>
        /// ごみ箱のFileListViewColumn情報xmlファイル名
        /// </summary>
        public const string RECYCLEBIN_FILELISTVIEW_COLUMN_XML_FILE_NAME = "FileListViewRecycleBinColumnInfo.xml";

        /// <summary>
        /// FileListView Category RecycleBin Column Info XML Name
        /// </summary>
        public const string CATEGORY_RECYCLEBIN_FILELISTVIEW_COLUMN_XML_FILE_NAME = "FileListViewCategoryRecycleBinColumnInfo.xml";

        /// <summary>
        /// FileListView Fax Column Info XML Name
        /// </summary>
        public const string FAX_FILELISTVIEW_COLUMN_XML_FILE_NAME = "FileListViewFaxColumnInfo.xml";

        /// <summary>
        /// RecipientListのColumn情報xmlファイル名
        /// </summary>
        public const string RECIPIENT_LIST_COLUMN_XML_NAME = "RecipientListColumnInfo.xml";

        /// <summary>
        /// 既定のキャビネットのPropertyPane情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CABIINET_PROPERTYPANE_ITEM_XML_FILE_NAME = "DefaultCabinetPropertyPaneItemInfo.xml";

        /// <summary>
        /// 既定のチェックアウト済みフォルダのPropertyPane情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CABINET_CHECKOUT_FOLDER_PROPERTYPANE_ITEM_XML_NAME = "DefaultCheckoutFolderPropertyPaneItemInfo.xml";

        /// <summary>
        /// 既定の作業中フォルダのPropertyPane情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CABINET_WORKING_FOLDER_PROPERTYPANE_ITEM_XML_NAME = "DefaultWorkingFolderPropertyPaneItemInfo.xml";

        /// <summary>
        /// 既定のごみ箱のPropertyPane情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CABINET_RECYCLEBIN_PROPERTYPANE_ITEM_XML_NAME = "DefaultRecycleBinPropertyPaneItemInfo.xml";

        /// <summary>
        /// 既定のカテゴリのごみ箱のPropertyPane情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CATEGORY_RECYCLEBIN_PROPERTYPANE_ITEM_XML_NAME = "DefaultCategoryRecycleBinPropertyPaneItemInfo.xml";

        /// <summary>
        /// 既定のカテゴリ検索アイテムのPropertyPane情報xmlファイル名です[文字列]。
        /// </summary>
        public const string DEFAULT_CATEGORY_SEARCH_ITEM_PROPERTYPANE_ITEM_XML_NAME = "DefaultCategorySearchItemPropertyPaneItemInfo.xml";

        /// <summary>
        /// ＦＡＸライブラリ選択時のフィルタ情報リストxmlファイル名です[文字列]。
        /// </summary>
        public const string FAXLIBRARY_FILTER_ITEM_LIST_XML_NAME = "FaxLibraryFilterList.xml";

        /// <summary>
        /// CabinetPlugin用のビジネスワーカの設定ファイルがあるパスです[文字列]。
        /// </summary>
        public static readonly string CABINET_PLUG_IN_BUSINESS_WORKER_XML_FILE_PATH =
            CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "CabinetPlugInBusinessWorker.xml";

        /// <summary>
        /// コンテキストメニューの表示項目の条件setting File Name
        /// </summary>
        public static readonly string CABINET_CONTEXT_MENU_VISIBILITY_CHANGE_LIST_XML_FILE_NAME =
            "CabinetContextMenuVisibilityChangeList.xml";

        #endregion " Constants"
    }
}
