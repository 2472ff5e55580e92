using System;
using System.IO;

namespace Selnevel.elroVo.Browser.Upgrade
{
	/// <summary>
	/// Common constants for upgrade.
	/// </summary>
	public static class CDtBrowserUpgradeConstants
	{
		#region エラー系定数定義

		/// <summary>モジュールID 'Browser Upgrade'を表す。管理者ツールでエラーログから遷移できるように。</summary>
		public const string MODULE_SHORT_ID_UPGRADE_BROWSER = "MBU";

		#endregion

		#region バージョン
		/// <summary>elroVoVersion 1.0</summary>
		public const string VERSION_10 = "1.0";
		/// <summary>elroVoVersion 1.1</summary>
		public const string VERSION_11 = "1.1";
		/// <summary>elroVoVersion 2.0</summary>
		public const string VERSION_20 = "2.0";
		/// <summary>elroVoVersion 3.0</summary>
		public const string VERSION_30 = "3.0";
		/// <summary>elroVoVersion 3.1</summary>
		public const string VERSION_31 = "3.1";
		/// <summary>elroVoVersion 3.2</summary>
		public const string VERSION_32 = "3.2";
		/// <summary>elroVoVersion 4.0</summary>
		public const string VERSION_40 = "4.0";
		/// <summary>elroVoVersion 4.1</summary>
		public const string VERSION_41 = "4.1";
		/// <summary>elroVoVersion 4.2</summary>
		public const string VERSION_42 = "4.2";
		/// <summary>elroVoVersion 4.3</summary>
		public const string VERSION_43 = "4.3";
		#endregion

		#region 3.0 更新処理で利用する削除対象のディレクトリ定義

		/// <summary>ローカルアプリケーション データ フォルダ以下のブラウザ用フォルダ名</summary>
		public const string LOCAL_APP_DATA_PATH_BROWSER = "Browser";

		#endregion
		/// <summary>ディレクトリ用ワイルドカード</summary>
		public const string COPY_DIRECTORY = "*";

		/// <summary>メタファイルの拡張子</summary>
		public const string METADATA_EXTENSION = ".iwc";

		/// <summary>エラーファイルの拡張子</summary>
		public const string ERROR_EXTENSION = ".err";

		/// <summary>UpgradeList.xml</summary>
		public const string UPGRADE_LIST_XML_FILE_NAME = "BrowserUserDataUpgradeList.xml";

		/// <summary>UserDataノード</summary>
		public const string UPGRADE_LIST_NODE_USERDATA = "UserData";

		/// <summary>Folderプロパティ</summary>
		public const string UPGRADE_LIST_PROPERTY_FOLDER = "Folder";

		/// <summary>Functionプロパティ</summary>
		public const string UPGRADE_LIST_PROPERTY_FUNCTION = "Function";

		/// <summary>NeedChangeプロパティ</summary>
		public const string UPGRADE_LIST_PROPERTY_NEEDCHANGE = "NeedChange";

		/// <summary>EditMethodNameプロパティ</summary>
		public const string UPGRADE_LIST_PROPERTY_EDITMETHODNAME = "EditMethodName";

		/// <summary>Errorbitプロパティ</summary>
		public const string UPGRADE_LIST_PROPERTY_ERRORBIT = "Errorbit";

		/// <summary>Cabinets.xml ノード</summary>
		public const string CHECKOUT_NODE_CHECKOUT = "checkout";

		/// <summary>Cabinets.xml ノード内のプロパティ</summary>
		public const string CHECKOUT_PROPERTY_PATH = "path";

		/// <summary>Cabinets.xml ノード内のプロパティ</summary>
		public const string CHECKOUT_PROPERTY_URL = "url";

		/// <summary>Cabinets.xml ノード内のプロパティ</summary>
		public const string CHECKOUT_PROPERTY_FILEDIRECTREF = "filedirectreference";

		/// <summary>Cabinets.xml ノード内のプロパティ</summary>
		public const string CHECKOUT_PROPERTY_CHECKINMGN = "checkinmanagement";

		/// <summary>DefaultSystemSetting.xml ファイル名称</summary>
		public const string DEFAULT_SYSTEM_SETTING_XML_FILE_NAME = "DefaultSystemSetting.xml";

		/// <summary>SystemSetting.xml ノード</summary>
		public const string SYSTEMSETTING_NODE_ITEMS = "Items";

		/// <summary>SystemSetting.xml ノード内のプロパティ</summary>
		public const string SYSTEMSETTING_PROPERTY_PROPERTY = "property";

		/// <summary>SystemSetting.xml ノード内のプロパティ</summary>
		public const string SYSTEMSETTING_PROPERTY_VALUE = "value";

		/// <summary>SystemSetting.xml ノード内のプロパティ - ドラッグドロップしたアノテーションをPDFに反映する</summary>
		public const string SYSTEMSETTING_PROPERTY_DRAG_DROP_ANNOTATION = "Drag Drop Annotation";
		/// <summary>SystemSetting.xml ノード内のプロパティ - (Annotation Convert)外部ペースト先のPDFにアノテーションを保ったまま貼り付ける</summary>
		public const string SYSTEMSETTING_PROPERTY_ANNOTATION_CONVERT_OUTER_PASTE = "Annotation Convert Outer Paste";
		/// <summary>SystemSetting.xml ノード内のプロパティ - (Annotation Convert)PDF出力・書き出しのPDFにアノテーションを保ったまま設定する</summary>
		public const string SYSTEMSETTING_PROPERTY_ANNOTATION_CONVERT_OUTPUT_AND_EXPORT = "Annotation Convert Output And Export";
		/// <summary>SystemSetting.xml ノード内のプロパティ - Reserve ConvertedFile</summary>
		public const string SYSTEMSETTING_PROPERTY_RESERVE_CONVERTEDFILE = "Reserve ConvertedFile";


		/// <summary>DefaultPreviewPane.xml ファイル名称</summary>
		public const string DEFAULT_PREVIEW_PANE_XML_FILE_NAME = "DefaultPreviewPane.xml";

		/// <summary>PreviewPane.xml ノード</summary>
		public const string PREVIEWPANE_NODE_PREVIEWPANEITEMLIST = "PreviewPaneItemList";

		/// <summary>PreviewPane.xml ノード内のプロパティ</summary>
		public const string PREVIEWPANE_PROPERTY_BITMAPSCALINGMODE = "BitmapScalingMode";

		/// <summary>PreviewPane.xml ノード内のプロパティ</summary>
		public const string PREVIEWPANE_PROPERTY_ZOOMTYPE = "ZoomType";

		/// <summary>PreviewPane.xml ノード内のプロパティ</summary>
		public const string PREVIEWPANE_PROPERTY_ZOOMSETTINGTYPE = "ZoomSettingType";

		/// <summary>PreviewPane.xml ノード内のプロパティ</summary>
		public const string PREVIEWPANE_PROPERTY_PREVIEWWAITTIME = "PreviewWaitTime";

		/// <summary>PreviewPane.xml ノード内のプロパティ</summary>
		public const string PREVIEWPANE_PROPERTY_PREVIEWHANDLERWAITTIME = "PreviewHandlerWaitTime";

		/// <summary>プレビューペインのズームの種類</summary>
		public const string PREVIEWPANE_ZOOMTYPE_0 = "0";

		/// <summary>プレビューペインのズームの倍率</summary>
		public const string PREVIEWPANE_SELECT_ZOOMSETTINGTYPE = "0";

		/// <summary>プレビューペインのズームの倍率</summary>
		public const string PREVIEWPANE_STANDARDVIWE_ZOOMSETTINGTYPE = "100";

		/// <summary>WorkingFolderHfHotfolderSetting.xml HotFoldersノード</summary>
		public const string WORKINGFOLDERHF_NODE_HOTFOLDERS = "HotFolders";

		/// <summary>WorkingFolderHfHotfolderSetting.xml UniFlowHFノード</summary>
		public const string WORKINGFOLDERHF_NODE_UNIFLOWHF = "UniFlowHF";

		/// <summary>WorkingFolderHfHotfolderSetting.xml CircularHFノード</summary>
		public const string WORKINGFOLDERHF_NODE_CIRULARHF = "CircularHF";

		/// <summary>WorkingFolderHfHotfolderSetting.xml</summary>
		public const string WORKINGFOLDERHF_ATTRIBUTE_DESTPATH = "destPath";

		/// <summary>DefaultSystemConfiguration.xml ファイル名称</summary>
		public const string DEFAULT_SYSTEM_CONFIG_XML_FILE_NAME = "DefaultSystemConfiguration.xml";

		/// <summary>SystemConfiguration.xml configuration/result ノード</summary>
		public const string SYSTEMCONFIGURATION_NODE_CONFIGURATION = "configuration";

		/// <summary>SystemConfiguration.xml configurationノードの子ノード　ライタインポートモードの初期値設定情報</summary>
		public const string SYSTEMCONFIGURATION_NODE_WRITERIMPORTMODE = "WriterImportMode";

		/// <summary>SystemConfiguration.xml ノード内のプロパティ</summary>
		public const string SYSTEMCONFIGURATION_PROPERTY_VALUE = "value";



		/// <summary>SystemConfiguration.xml ライタインポートモードの値 Binder</summary>
		public const string SYSTEMCONFIGURATION_WRITERIMPORTMODE_BINDER = "Binder";


		/// <summary>BrowserWindowColor</summary>
		public const string KEY_BROWSER_WINDOW_COLOR = "BrowserWindowColor";

		/// <summary>EditorWindowColor</summary>
		public const string KEY_EDITOR_WINDOW_COLOR = "EditorWindowColor";

		/// <summary>AreaElementDocument</summary>
		public const string AREA_ELEMENT_DOCUMENT = "Area";

		/// <summary>WindowColor</summary>
		public const string CHILD_ATTRIBUTE_WINDOW_COLOR = "WindowColor";

		/// <summary>AreaFunctionList.xml</summary>
		public const string XML_AREA_FUNCTION_LIST_FILENAME = "AreaFunctionList.xml";

		/// <summary>検索条件プロパティ定義数</summary>
		public const int PROPERTY_NUM = 5;

		/// <summary>検索条件項目定義数(V10)</summary>
		public const int SEARCHPROPERTY_ANNOTATION_V10 = 6;

		/// <summary>検索条件項目定義数(V10)</summary>
		public const int SEARCHPROPERTY_FILESIZE_V10 = 4;

		/// <summary>SearchConditionList</summary>
		public const string SEARCHCONDITION_LIST_NODE = "SearchConditionList";

		/// <summary>m_location</summary>
		public const string SEARCHPROPERTY_LOCATION = "m_location";

		/// <summary>locationLibrary</summary>
		public const string SEARCHPROPERTY_LOCATIONLIBRARY = "locationLibrary";

		/// <summary>m_isUnusedIndexSearch</summary>
		public const string SEARCHPROPERTY_ISUNUSEDINDEXSEARCH = "m_isUnusedIndexSearch";

		/// <summary>OutputButtons</summary>
		public const string OUTPUT_XMLNODE_ROOT = "OutputButtons";

		/// <summary>OutputButton</summary>
		public const string OUTPUT_XMLNODE_BUTTON = "OutputButton";

		/// <summary>Template</summary>
		public const string OUTPUT_XMLNODE_TEMPLATE = "Template";

		/// <summary>Name</summary>
		public const string OUTPUT_XMLNODE_TEMPLATE_NAME = "Name";

		/// <summary>Path</summary>
		public const string OUTPUT_XMLNODE_TEMPLATE_PATH = "Path";

		/// <summary>ImagePath</summary>
		public const string OUTPUT_XMLNODE_TEMPLATE_IMAGEPATH = "ImagePath";

		/// <summary>テンプレートフォルダ</summary>
		public const string TEMPALTE_FOLDER = "Template";

		/// <summary>functionName</summary>
		public const string OUTPUT_XMLATTR_FUNC = "functionName";

		/// <summary>メール</summary>
		public const string OUTPUT_FUNCTION_MAIL = "Mail";

		/// <summary>ファイルサイズ制限</summary>
		public const string OUTPUT_XMLNODE_FILE_SIZE_LIMIT = "FileSizeLimit";

		/// <summary>ファイルサイズ制限による出力しない</summary>
		public const string OUTPUT_XMLNODE_DEFAULT_FILE_SIZE_VALUE = "0";

		/// <summary>ファックス</summary>
		public const string OUTPUT_FUNCTION_FAX = "Fax";

		/// <summary>バインダ出力</summary>
		public const string OUTPUT_XMLNODE_FAX_BINDER = "Binder";

		/// <summary>ファックス送信用バインダ出力</summary>
		public const string OUTPUT_XMLNODE_FAX_BINDER_DISPLAY = "BinderDisplay";

		/// <summary>fax送信タイプ</summary>
		public const string OUTPUT_XMLNODE_FAX_SPECIFIED_FAX_SEND_TYPE = "SpecifiedFaxSendType";

		/// <summary>Cabinets.xml のパス</summary>
		public static readonly string CABINETS_XML_FILE_PATH = CDtBrowserUpgradeConstants.CABINETS_NODE + Path.DirectorySeparatorChar + "Cabinets.xml";

		/// <summary>Cabinetsノード</summary>
		public const string CABINETS_NODE = "Cabinets";

		/// <summary>絶対URLパス</summary>		
		public const string CABINETSPROPERTY_ENCODEDABSURL = "encodedAbsUrl";

		/// <summary>DefaultToolBarList.xml ファイル名称</summary>
		public const string DEFAULT_TOOLBARLIST_XML_FILE_NAME = "DefaultToolBarList.xml";

		/// <summary>ToolBarList.xml ファイル名称</summary>
		public const string TOOLBARLIST_XML_FILE_NAME = "ToolBarList.xml";

		/// <summary>MainWindowフォルダー名称</summary>
		public const string MAINWINDO_FOLDER_NAME = "MainWindow";

		/// <summary>ItemList</summary>
		public const string TOOLBARLIST_XMLNODE_ITEMLIST = "ItemList";

		/// <summary>Item</summary>
		public const string TOOLBARLIST_XMLNODE_ITEM = "Item";

		/// <summary>ToolBarPosition</summary>
		public const string TOOLBARLIST_XMLNODE_TOOLBARPOSITION = "ToolBarPosition";

		/// <summary>ToolBarSize</summary>
		public const string TOOLBARLIST_XMLNODE_TOOLBARSIZE = "ToolBarSize";

		/// <summary>
		/// ShowQuickAccessToolBarOnTop
		/// </summary>
		public const string TOOLBARLSIT_XMLATTRIBUTE_SHOW_QATBAR_ON_TOP = "ShowQuickAccessToolBarOnTop";

		/// <summary>
		/// QuickAccessToolBarItemBottomImageSizeIsLarge
		/// </summary>
		public const string TOOLBARLSIT_XMLATTRIBUTE_QATBAR_BUTTON_IMAGE_SIZE_IS_LARGE = "QuickAccessToolBarItemBottomImageSizeIsLarge";

		/// <summary>
		/// id
		/// </summary>
		public const string TOOLBARLSIT_XMLATTRIBUTE_ID = "id";

		/// <summary>DefaultCustomizeTabList.xml ファイル名称</summary>
		public const string DEFAULT_CUSTOMIZETABLIST_XML_FILE_NAME = "DefaultCustomizeTabList.xml";

		/// <summary>CustomizeTabList.xml ファイル名称</summary>
		public const string CUSTOMIZETABLIST_XML_FILE_NAME = "CustomizeTabList.xml";

		/// <summary>Ribbon</summary>
		public const string CUSTOMIZETABLIST_XMLNODE_RIBBON = "Ribbon";

		/// <summary>isMinimized</summary>
		public const string CUSTOMIZETABLIST_XMLATTRIBUTE_ISMINIMIZED = "isMinimized";

		/// <summary>Selnevel.elroVo.Browser.Requestをアップグレードした完了を示す文字列。</summary>
		public const string COMPLETE_REQUEST_UPGRADE = "Complete request upgrade.";

		///<summary>SPDFSetting.xml ノード</summary>
		public const string SPDFSETTING_XMLNODES_ITEM = "Item";

		/// <summary>色分け表示の論理パス</summary>
		public const string SPDFSETTING_IMAGED_SELECTEDCOLOR = "Imaged SelectedColor";

		/// <summary>デフォルトの色分け表示の論理パス</summary>
		public const string SPDFSETTING_IMAGED_SELECTEDCOLOR_DEFAULTCOLOR = "3";
	}
}
