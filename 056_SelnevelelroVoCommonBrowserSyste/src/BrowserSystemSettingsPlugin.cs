/*
 * Holds the built-in default values and the setting identifiers for two groups of user settings:
 * the browser and the document monitor. Two internal static classes hold compile-time defaults,
 * one constant per setting. Each also names the work folder used by import and export. The public
 * enums give every setting a fixed ordinal. Each pair of enums (BrowserSettingData with
 * DtBrowserSettingsKind, and DocumentMonitorSettingData with DtDocMonSettingsKind) uses the same
 * numbers, so a value can be cast between the two kinds without remapping. The two interfaces read
 * and set each setting as a string, keyed by its enum value and a file name, so callers must
 * format booleans, integers and enum defaults as text themselves.
 */
using Selnevel.elroVo.Browser.Common;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Browser defaults, listed in nearly the same order as the BrowserSettingData members.
    /// DEFAULT_IS_ANNOTATION_CONVERT_OUTER_PASTE has no member of its own in either browser enum.
    /// The class is internal and its members are const, so the values are fixed when the assembly
    /// is built and can't be changed at run time. The enum-typed defaults (DtFileOpenType,
    /// DtOpenPdfType, DtExportFileNameType) come from the Browser.Common namespace imported above.
    /// The polling interval is in seconds, per its own comment. The four reply-number string
    /// defaults and the extension-words default are empty strings rather than null, so anything
    /// that reads them never meets a null.
    /// </summary>
    internal static class CDtBrowserDefine
    {
        #region import/export(read/write)専用定義

        /// <summary>
        /// インポートエクスポート用フォルダ名
        /// </summary>
        public const string IMPORT_EXPORT_WORK_FOLDER_NAME = "Browser";

        #endregion import/export(read/write)専用定義

        /// <summary>
        /// 未読自動復元
        /// </summary>
        public const bool DEFAULT_IS_AUTO_SET_UNEMPASIS_FILE = true;

        /// <summary>
        /// パスワード
        /// </summary>
        public const bool DEFAULT_HAS_REMEMBERED_PASSWORD = false;

        /// <summary>
        /// 「日本語WDS系未設定警告」メッセージのON/OFFを制御します。
        /// </summary>
        public const bool DEFAULT_IS_WDS_NOT_SETTING_MESSAGE = true;

        /// <summary>
        ///アイテム表示時の作業フォルダ表示チェック状態を制御します。
        /// </summary>
        public const bool DEFAULT_SHOW_WORKING_FOLDER_CHECKED = false;

        /// <summary>
        ///アイテム表示時の作業フォルダ表示有効状態を制御します。
        /// </summary>
        public const bool DEFAULT_SHOW_WORKING_FOLDER_ENABLED = false;

        /// <summary>
        ///イベント監視
        /// </summary>
        public const bool DEFAULT_IS_EVENT_MONITOR = false;

        /// <summary>
        ///ポーリング監視
        /// </summary>
        public const bool DEFAULT_IS_POLLING_MONITOR = false;

        /// <summary>
        ///ポーリング間隔[秒]
        /// </summary>
        public const int DEFAULT_POLLING_INTERVAL = 10;

        /// <summary>
        ///一時ファイル領域から直接プレビュー
        /// </summary>
        public const bool DEFAULT_IS_VALID_FOR_PREVIEW_HANDLER = false;

        /// <summary>
        ///DMS IconRecovery expansion setting
        /// </summary>
        public const bool DEFAULT_IS_PREVIEW_UNUSED_EXTENSION = false;

        /// <summary>
        ///DMS IconRecovery expansion words
        /// </summary>
        public const string DEFAULT_PREVIEW_UNUSED_EXTENSION_WORDS = "";

        /// <summary>
        /// ファイルチェックアウト警告の表示制御します。
        /// </summary>
        public const bool DEFAULT_IS_CHECKOUT_DIALOG = false;

        /// <summary>
        /// ファイル保存時の自動的にチェックインを行います。
        /// </summary>
        public const bool DEFAULT_IS_AUTO_CHECKIN = true;

        /// <summary>
        /// ファイルチェックイン警告の表示制御をします。
        /// </summary>
        public const bool DEFAULT_IS_CHECKIN_COMMENT_DIALOG = false;

        /// <summary>
        /// 独自チェックイン処理の有効/無効を制御します。
        /// </summary>
        public const bool DEFAULT_IS_CHECKIN_DIALOG = false;

        /// <summary>
        /// ダブルクリック時のファイル開くアプリケーションを制御します。
        /// </summary>
        public const DtFileOpenType DEFAULT_DOUBLE_CLICK_FILE_OPEN_TYPE = DtFileOpenType.System;

        /// <summary>
        /// ファイル画像単位→文書画像単位の分割時の警告ダイアログ有効/無効を制御します。
        /// </summary>
        public const bool DEFAULT_IS_ONE_PAGE_UNIT_DIVIDEE_MESSAGE = true;

        /// <summary>
        /// 文書画像単位→文書画像単位の分割時の警告ダイアログ有効/無効を制御します。
        /// </summary>
        public const bool DEFAULT_IS_DOCUMENT_DIVIDE_MESSAGE = true;

        /// <summary>
        /// 文書画像単位→ファイル画像単位の分割時の警告ダイアログ有効/無効を制御します。
        /// </summary>
        public const bool DEFAULT_IS_TURN_NOT_SPECIFIED_DOCUMENT = true;

        /// <summary>
        /// ファイルの移動時の警告ダイアログ有効/無効を制御します。
        /// </summary>
        public const bool DEFAULT_IS_DELETE_ORIGINAL_FILE_MESSAGE = true;

        /// <summary>
        /// ファイルの置換時の警告ダイアログ有効/無効を制御します。
        /// </summary>
        public const bool DEFAULT_IS_DELETE_OR_OVERRIDE_ORIGINAL_FILE_MESSAGE = true;

        /// <summary>
        /// ファイル移動コピー時の確認メニュー表示有無を制御します。
        /// </summary>
        public const bool DEFAULT_IS_DROPPED_MOVE_COPY_SELECTION_MODE = false;

        /// <summary>
        /// ファイル保存時の上書き保存ダイアログ表示を制御します。
        /// </summary>
        public const bool DEFAULT_IS_OVERRIDE_SAVE_MODE = true;

        /// <summary>
        ///  同拡張子のファイル置換時のメタデータ引き継ぎの振る舞いをを制御します。
        /// </summary>
        public const bool DEFAULT_IS_EXTENSION_PROPERTY_COPY_TYPE = false;

        /// <summary>
        ///  ファイル置換時のメタデータ引き継ぎ処理時の確認ダイアログの振る舞いをを制御します。
        /// </summary>
        public const bool DEFAULT_IS_PROPERTY_CLEAR_MESSAGE = true;

        /// <summary>
        /// ファイル置換時のアノテーション変換の振る舞いをを制御します。
        /// </summary>
        public const bool DEFAULT_IS_ANNOTATION_CONVERT_OUTER_PASTE = true;

        /// <summary>
        /// PDFファイルの開くアプリケーションを制御します。
        /// </summary>
        public const DtOpenPdfType DEFAULT_OPEN_PDF_TYPE_SELECTED = DtOpenPdfType.DtOpenPdfApplication;

        /// <summary>
        /// 番号体系設定のプラグイン名を保持するパス
        /// </summary>
        public const string DEFAULT_REPLY_NUMBER_PLUGIN = "";

        /// <summary>
        /// 番号体系設定のプラグイン名を保持するファイルパス設定のルートパス
        /// </summary>
        public const string DEFAULT_REPLY_NUMBER_ROOT_PATH = "";

        /// <summary>
        /// 番号体系設定の検索対象ライブラリ
        /// </summary>
        public const string DEFAULT_REPLY_NUMBER_LIBRARY = "";

        /// <summary>
        /// 番号体系設定の検索対象のメタデータ
        /// </summary>
        public const string DEFAULT_REPLY_NUMBER_PROPERTY = "";

        /// <summary>
        /// ページバインダーFAX出力時の確認メッセージの有無
        /// </summary>
        public const bool DEFAULT_IS_BINDER_FAX_MESSAGE = true;

        /// <summary>
        /// ページ単位の各機能動作時メッセージ表示フラグ
        /// </summary>
        public const bool DEFAULT_IS_SHOW_PAGE_CHECKED = true;

        /// <summary>
        /// PDF/Aファイル生成の際のメッセージ表示フラグ
        /// </summary>
        public const bool DEFAULT_IS_PDFA_CONVERT_MESSAGE = true;

        /// <summary>
        ///ごみ箱内の文書の復元および削除不可警告(complete restoring documents in the recycling bin)
        /// </summary>
        public const bool DEFAULT_IS_RECYCLER_ACCESS_RIGHT_AND_DELETE_TIME_WARNING_MESSAGES = true;

        /// <summary>
        /// ごみ箱内の文書削除確認ダイアログ
        /// </summary>
        public const bool DEFAULT_IS_RECYCLER_DELETE_TIME_MESSAGE_MESSAGE = true;

        /// <summary>
        /// ごみ箱クリア確認ダイアログ
        /// </summary>
        public const bool DEFAULT_IS_RECYCLER_ACCESS_RIGHT_CLEAR_MESSAGE_MESSAGE = true;

        /// <summary>
        /// Therefore用ファイル名種別
        /// </summary>
        public const DtExportFileNameType DEFAULT_THEREFORE_EXPORT_FILENAME_TYPE = DtExportFileNameType.DtExportExportSummary;

        /// <summary>
        /// ドキュメント移動コピー時の登録画面の表示
        /// </summary>
        public const bool DEFAULT_IS_SHOW_INDEXDIALOG_IN_MOVE_COPY = true;
    }

    /// <summary>
    /// Document monitor defaults, listed in the same order as the DocumentMonitorSettingData
    /// members and ending with the non-auto-execution extension settings. Unlike the browser
    /// polling interval, the monitor interval is in minutes, per its comment, so the two values of
    /// 10 are not interchangeable. Both sound file path defaults are null, not empty strings, so
    /// any code that formats them into a stored string value has to handle null. The default
    /// extension list is empty, and so is the flag that enables it.
    /// </summary>
    internal static class CDtDocumentMonitorDefine
    {
        /// <summary>
        /// インポートエクスポート用フォルダ名
        /// </summary>
        public const string IMPORT_EXPORT_WORK_FOLDER_NAME = "DocumentMonitor";

        /// <summary>
        /// 新着マークの表示
        /// </summary>
        public const bool DEFAULT_IS_DISPLAY_NEW_ARRIVAL_ICON = true;

        /// <summary>
        /// サムネイルの表示
        /// </summary>
        public const bool DEFAULT_IS_DISPLAY_THUMBNAIL = true;

        /// <summary>
        /// すべての共有フォルダの表示
        /// </summary>
        public const bool DEFAULT_IS_FOLDER_ALWAYS_DISPLAYED = false;

        /// <summary>
        /// 通知ウィンドウの最前面表示
        /// </summary>
        public const bool DEFAULT_IS_WINDOW_ALWAYS_TOPMOST = true;

        /// <summary>
        /// 新着ドキュメント監視
        /// </summary>
        public const bool DEFAULT_IS_MONITOR_NEW_ARRIVAL = true;

        /// <summary>
        /// 監視間隔[分]
        /// </summary>
        public const int DEFAULT_MONITOR_INTAVAL = 10;

        /// <summary>
        /// 新着文書通知時のメッセージ表示
        /// </summary>
        public const bool DEFAULT_IS_NOTIFY_NEW_ARRIVAL = true;

        /// <summary>
        /// 新着ドキュメントの履歴保存
        /// </summary>
        public const bool DEFAULT_IS_SAVE_HISTORY_NEW_ARRIVAL_DOCUMENT = false;

        /// <summary>
        /// 新着メッセージでの通知
        /// </summary>
        public const bool DEFAULT_IS_NOTIFY_NEW_ARRIVAL_DOCUMENTS = true;

        /// <summary>
        /// 受信文書通知時のメッセージ表示
        /// </summary>
        public const bool DEFAULT_IS_NOTIFY_IMPORT = true;

        /// <summary>
        /// 受信ドキュメントの履歴保存
        /// </summary>
        public const bool DEFAULT_IS_SAVE_HISTORY_IMPORT_DOCUMENT = false;

        /// <summary>
        /// メッセージウィンドウの自動クローズ
        /// </summary>
        public const bool DEFAULT_IS_AUTO_CLOSE_MESSAGE_WINDOW = false;

        /// <summary>
        /// フォルダの通知
        /// </summary>
        public const bool DEFAULT_IS_NOTIFY_FOLDER = false;

        /// <summary>
        /// 新着文書の通知音
        /// </summary>
        public const bool DEFAULT_IS_NOTIFY_NEW_ARRIVAL_WITH_SOUND = false;

        /// <summary>
        /// 新着文書の通知音にデフォルトを使用
        /// </summary>
        public const bool DEFAULT_IS_USE_DEFAULT_SOUND_NEW_ARRIVAL = true;

        /// <summary>
        /// 新着文書の通知音ファイルパス
        /// </summary>
        public const string DEFAULT_NEW_ARRIVAL_SOUND_FILE_PATH = null;

        /// <summary>
        /// 受信文書の通知音
        /// </summary>
        public const bool DEFAULT_IS_NOTIFY_IMPORT_WITH_SOUND = false;

        /// <summary>
        /// 受信文書の通知音にデフォルトを使用
        /// </summary>
        public const bool DEFAULT_IS_USE_DEFAULT_SOUND_IMPORT = true;

        /// <summary>
        /// 受信文書の通知音ファイルパス
        /// </summary>
        public const string DEFAULT_IMPORT_SOUND_FILE_PATH = null;

        /// <summary>
        /// 通知音の再生時間
        /// </summary>
        public const int DEFAULT_PLAY_SOUND_TIME = 9;

        /// <summary>
        /// 通知音ファイルの最大サイズ
        /// </summary>
        public const int DEFAULT_MAX_FILE_SIZE_OF_SOUND_FILE = 10;

        /// <summary>
        /// 自動実行開始確認
        /// </summary>
        public const bool DEFAULT_IS_AUTOEXECUTION_START_CONFIRMATION = true;

        /// <summary>
        /// 自動実行対象除外拡張子の使用
        /// </summary>
        public const bool DEFAULT_IS_USE_NON_AUTOEXECUTION_EXTENSIONS = false;

        /// <summary>
        /// 自動実行対象除外拡張子
        /// </summary>
        public const string DEFAULT_NON_AUTOEXECUTION_EXTENSIONS = "";
    }

    /// <summary>
    /// settingsRegistoryパスの定義クラスです<BrowserSettings></BrowserSettings>
    /// </summary>
    public enum BrowserSettingData
    {
        /// <summary>
        ///未読自動復元
        /// </summary>
        IsAutoSetUnEmphasisFileChecked = 0,

        /// <summary>
        ///パスワード記憶
        /// </summary>
        HasRememberedPassword = 1,

        /// <summary>
        /// 日本語WDS系未設定警告
        /// </summary>
        IsWdsNotSettingMessageChecked = 2,

        /// <summary>
        ///アイテム表示時の作業フォルダ表示チェック状態
        /// </summary>
        ShowWorkingFolderChecked = 3,
        /// <summary>
        ///アイテム表示時に作業フォルダ表示有効状態
        /// </summary>
        ShowWorkingFolderEnabled = 4,
        /// <summary>
        ///イベント監視
        /// </summary>
        IsEventMonitorEnabled = 5,

        /// <summary>
        ///ポーリング監視
        /// </summary>
        IsPollingMonitorEnabled = 6,

        /// <summary>
        ///ポーリング間隔[秒]
        /// </summary>
        PollingInterval = 7,

        /// <summary>
        ///一時ファイル領域から直接プレビュー
        /// </summary>
        IsValidForPreviewHandlerChecked = 8,

        /// <summary>
        ///DMS IconRecovery expansion setting
        /// </summary>
        IsPreviewUnusedExtensionChecked = 9,

        /// <summary>
        ///DMS IconRecovery expansion words
        /// </summary>
        PreviewUnusedExtensionsWords = 10,

        /// <summary>
        ///ファイルチェックアウト警告の表示する。/しない
        /// </summary>
        IsCheckOutDialogChecked = 11,
        /// <summary>
        ///ファイル保存時に自動的にチェックインを行う。/しない
        /// </summary>
        IsAutoCheckInChecked = 12,
        /// <summary>
        ///ファイルチェックイン警告の表示する。/しない
        /// </summary>
        IsCheckInCommentDialogChecked = 13,
        /// <summary>
        ///独自チェックイン処理をする。/しない
        /// </summary>
        IsCheckInDialogChecked = 14,
        /// <summary>
        ///画像ファイルのダブルクリック時の動作
        /// </summary>
        DoubleClickFileOpenType = 15,
        /// <summary>
        ///ファイル画像単位→文書画像単位の分割時の警告ダイアログ有効/無効
        /// </summary>
        IsOnePageUnitDivideMessageChecked = 16,
        /// <summary>
        ///文書画像単位→文書画像単位の分割時の警告ダイアログ有効/無効
        /// </summary>
        IsDocumentDivideMessageChecked = 17,
        /// <summary>
        ///文書画像単位→ファイル画像単位の分割時の警告ダイアログ有効/無効
        /// </summary>
        IsTurnNotSpecifiedDocumentChecked = 18,
        /// <summary>
        ///ファイルの移動時の警告ダイアログ有効/無効
        /// </summary>
        IsDeleteOriginalFileMessageChecked = 19,
        /// <summary>
        ///ファイルの置換時の警告ダイアログ有効/無効
        /// </summary>
        IsDeleteOrOverwriteOriginalFileMessageChecked = 20,

        /// <summary>
        /// ファイル移動コピー時の確認メニュー表示有無を制御します。
        /// </summary>
        IsDroppedMoveCopySelectionMode = 21,

        /// <summary>
        /// ファイル保存時の上書き保存ダイアログ表示を制御します。
        /// </summary>
        IsOverwriteSaveMode = 22,

        /// <summary>
        /// 同拡張子のファイル置換時のメタデータ引き継ぎの振る舞いをを制御します。
        /// </summary>
        IsExtensionPropertyCopyTypeChecked = 23,

        /// <summary>
        /// ファイル置換時のメタデータ引き継ぎ処理時の確認ダイアログの振る舞いをを制御します。
        /// </summary>
        IsPropertyClearMessageChecked = 24,

        /// <summary>
        /// PDFファイルの開くアプリケーションを制御します。
        /// </summary>
        OpenPdfTypeSelected = 25,

        /// <summary>
        /// 番号体系設定のプラグイン名を保持するパス
        /// </summary>
        ReplyNumberPlugIn = 26,

        /// <summary>
        /// 番号体系設定のプラグイン名を保持するファイルパス設定のルートパス
        /// </summary>
        ReplyNumberRootPath = 27,

        /// <summary>
        /// 番号体系設定の検索対象ライブラリ
        /// </summary>
        ReplyNumberLibrary = 28,

        /// <summary>
        /// 番号体系設定の検索対象のメタデータ
        /// </summary>
        ReplyNumberProperty = 29,

        /// <summary>
        /// ページバインダーFAX出力時の確認メッセージの有無
        /// </summary>
        IsBinderFaxMessageChecked = 30,

        /// <summary>
        /// ページ単位の各機能動作時メッセージ表示フラグ
        /// </summary>
        IsShowPageChecked = 31,

        /// <summary>
        /// PDF/Aファイル生成の際のメッセージ表示フラグ
        /// </summary>
        IsPDFAConvertMessageChecked = 32,

        /// <summary>
        /// ごみ箱内の文書の復元および削除不可警告(complete restoring documents in the recycling bin)
        /// </summary>
        IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked = 33,

        /// <summary>
        /// ごみ箱内の文書削除確認ダイアログ
        /// </summary>
        IsRecyclerDeleteTimeMessageChecked = 34,

        /// <summary>
        /// ごみ箱クリア確認ダイアログ
        /// </summary>
        IsRecyclerAccessRightClearMessageChecked = 35,

        /// <summary>
        /// Therefore用ファイル名種別
        /// </summary>
        ThereforeExportFileNameType = 36,

        /// <summary>
        /// ドキュメント移動コピー時の登録画面の表示
        /// </summary>
        IsShowIndexDialogInCopyMove = 37,
    }

    /// <summary>
    /// settingsRegistoryパスの定義クラスです<BrowserSettings></BrowserSettings>
    /// </summary>
    public enum DtBrowserSettingsKind
    {
        /// <summary>
        ///未読自動復元
        /// </summary>
        IsAutoSetUnEmphasisFileChecked = 0,

        /// <summary>
        ///パスワード記憶
        /// </summary>
        HasRememberedPassword = 1,

        /// <summary>
        /// 日本語WDS系未設定警告
        /// </summary>
        IsWdsNotSettingMessageChecked = 2,

        /// <summary>
        ///アイテム表示時の作業フォルダ表示チェック状態
        /// </summary>
        ShowWorkingFolderChecked = 3,
        /// <summary>
        ///アイテム表示時に作業フォルダ表示有効状態
        /// </summary>
        ShowWorkingFolderEnabled = 4,
        /// <summary>
        ///イベント監視
        /// </summary>
        IsEventMonitorEnabled = 5,

        /// <summary>
        ///ポーリング監視
        /// </summary>
        IsPollingMonitorEnabled = 6,

        /// <summary>
        ///ポーリング間隔[秒]
        /// </summary>
        PollingInterval = 7,

        /// <summary>
        ///一時ファイル領域から直接プレビュー
        /// </summary>
        IsValidForPreviewHandlerChecked = 8,

        /// <summary>
        ///DMS IconRecovery expansion setting
        /// </summary>
        IsPreviewUnusedExtensionChecked = 9,

        /// <summary>
        ///DMS IconRecovery expansion words
        /// </summary>
        PreviewUnusedExtensionsWords = 10,

        /// <summary>
        ///ファイルチェックアウト警告の表示する。/しない
        /// </summary>
        IsCheckOutDialogChecked = 11,
        /// <summary>
        ///ファイル保存時に自動的にチェックインを行う。/しない
        /// </summary>
        IsAutoCheckInChecked = 12,
        /// <summary>
        ///ファイルチェックイン警告の表示する。/しない
        /// </summary>
        IsCheckInCommentDialogChecked = 13,
        /// <summary>
        ///独自チェックイン処理をする。/しない
        /// </summary>
        IsCheckInDialogChecked = 14,
        /// <summary>
        ///画像ファイルのダブルクリック時の動作
        /// </summary>
        DoubleClickFileOpenType = 15,
        /// <summary>
        ///ファイル画像単位→文書画像単位の分割時の警告ダイアログ有効/無効
        /// </summary>
        IsOnePageUnitDivideMessageChecked = 16,
        /// <summary>
        ///文書画像単位→文書画像単位の分割時の警告ダイアログ有効/無効
        /// </summary>
        IsDocumentDivideMessageChecked = 17,
        /// <summary>
        ///文書画像単位→ファイル画像単位の分割時の警告ダイアログ有効/無効
        /// </summary>
        IsTurnNotSpecifiedDocumentChecked = 18,
        /// <summary>
        ///ファイルの移動時の警告ダイアログ有効/無効
        /// </summary>
        IsDeleteOriginalFileMessageChecked = 19,
        /// <summary>
        ///ファイルの置換時の警告ダイアログ有効/無効
        /// </summary>
        IsDeleteOrOverwriteOriginalFileMessageChecked = 20,

        /// <summary>
        /// ファイル移動コピー時の確認メニュー表示有無を制御します。
        /// </summary>
        IsDroppedMoveCopySelectionMode = 21,

        /// <summary>
        /// ファイル保存時の上書き保存ダイアログ表示を制御します。
        /// </summary>
        IsOverwriteSaveMode = 22,

        /// <summary>
        /// 同拡張子のファイル置換時のメタデータ引き継ぎの振る舞いをを制御します。
        /// </summary>
        IsExtensionPropertyCopyTypeChecked = 23,

        /// <summary>
        /// ファイル置換時のメタデータ引き継ぎ処理時の確認ダイアログの振る舞いをを制御します。
        /// </summary>
        IsPropertyClearMessageChecked = 24,

        /// <summary>
        /// PDFファイルの開くアプリケーションを制御します。
        /// </summary>
        OpenPdfTypeSelected = 25,

        /// <summary>
        /// 番号体系設定のプラグイン名を保持するパス
        /// </summary>
        ReplyNumberPlugIn = 26,

        /// <summary>
        /// 番号体系設定のプラグイン名を保持するファイルパス設定のルートパス
        /// </summary>
        ReplyNumberRootPath = 27,

        /// <summary>
        /// 番号体系設定の検索対象ライブラリ
        /// </summary>
        ReplyNumberLibrary = 28,

        /// <summary>
        /// 番号体系設定の検索対象のメタデータ
        /// </summary>
        ReplyNumberProperty = 29,

        /// <summary>
        /// ページバインダーFAX出力時の確認メッセージの有無
        /// </summary>
        IsBinderFaxMessageChecked = 30,

        /// <summary>
        /// ページ単位の各機能動作時メッセージ表示フラグ
        /// </summary>
        IsShowPageChecked = 31,

        /// <summary>
        /// PDF/Aファイル生成の際のメッセージ表示フラグ
        /// </summary>
        IsPDFAConvertMessageChecked = 32,

        /// <summary>
        /// ごみ箱内の文書の復元および削除不可警告(complete restoring documents in the recycling bin)
        /// </summary>
        IsRecyclerAccessRightAndDeleteTimeWarningMessagesChecked = 33,

        /// <summary>
        /// ごみ箱内の文書削除確認ダイアログ
        /// </summary>
        IsRecyclerDeleteTimeMessageChecked = 34,

        /// <summary>
        /// ごみ箱クリア確認ダイアログ
        /// </summary>
        IsRecyclerAccessRightClearMessageChecked = 35,

        /// <summary>
        /// Therefore用ファイル名種別
        /// </summary>
        ThereforeExportFileNameType = 36,

        /// <summary>
        /// ドキュメント移動コピー時の登録画面の表示
        /// </summary>
        IsShowIndexDialogCopyMove = 37,
    }

    /// <summary>
    /// BrowserSettingsの情報を操作します。
    /// </summary>
    public interface IDtBrowserSystemSettingData
    {
        /// <summary>
        /// ユーザ設定ファイルからノードを読み込みます。。
        /// </summary>
        /// <param name="i_tagInquiry">データ取得対象の列挙値（BrowserSettingsの列挙値参照）</param>
        /// <returns>取得データ</returns>
        string Read(BrowserSettingData i_tagInquiry, string i_fileName);

        /// <summary>
        /// MasterSetting.xmlを書き込む
        /// </summary>
        bool Write(string i_fileName);

        /// <summary>
        /// MasterSetting.xmlにノードの値を保持する
        /// </summary>
        /// <param name="i_tagInquiry">ツリーパス</param>
        /// <param name="i_writeData">書き込むへ値</param>
        void SetNode(BrowserSettingData i_tagInquiry, string i_writeData, string i_fileName);

        /// <summary>
        /// 解放処理
        /// </summary>
        void Dispose();
    }

    /// <summary>
    /// DocumentMonitorの情報を操作します。
    /// </summary>
    public interface IDtDocumentMonitorSystemSettingData
    {
        /// <summary>
        /// ユーザ設定ファイルからノードを読み込みます。。
        /// </summary>
        /// <param name="i_tagInquiry">データ取得対象の列挙値（BrowserSettingsの列挙値参照）</param>
        /// <returns>取得データ</returns>
        string Read(DocumentMonitorSettingData i_tagInquiry, string i_fileName);

        /// <summary>
        /// MasterSetting.xmlを書き込む
        /// </summary>
        bool Write(string i_fileName);

        /// <summary>
        /// MasterSetting.xmlにノードの値を保持する
        /// </summary>
        /// <param name="i_tagInquiry">ツリーパス</param>
        /// <param name="i_writeData">書き込むへ値</param>
        void SetNode(DocumentMonitorSettingData i_tagInquiry, string i_writeData, string i_fileName);

        /// <summary>
        /// 解放処理
        /// </summary>
        void Dispose();

        /// <summary>
        ///　自動実行対象の除外判定に使用する拡張子リストの取得
        /// </summary>
        Collection<int> GetAppSetting();
    }

    /// <summary>
    /// DocumentMonitorSettings
    /// </summary>
    public enum DocumentMonitorSettingData
    {
        /// <summary>
        /// 新着マークの表示する/しない
        /// </summary>
        IsDisplayNewArrivalIcon = 0,

        /// <summary>
        ///サムネイルを表示する/しない
        /// </summary>
        IsDisplayThumbnail = 1,
        /// <summary>
        /// ドキュメントツリー表示時の常に通知する（すべての共有フォルダを表示する/しない）
        /// </summary>
        IsFolderAlwaysDisplayed = 2,
        /// <summary>
        ///通知ウィンドウサイズを常に最前面表示する/しない
        /// </summary>
        IsWindowAlwaysTopmost = 3,
        /// <summary>
        ///新着ドキュメント監視
        /// </summary>
        IsMonitorNewArrival = 4,
        /// <summary>
        ///監視間隔[分]
        /// </summary>
        MonitorIntaval = 5,
        /// <summary>
        ///新着文書通知時のメッセージを表示する/しない
        /// </summary>
        IsNotifyNewArrival = 6,

        /// <summary>
        ///新着ドキュメントを監視する/しない
        /// </summary>
        IsSaveHistoryNewArrivalDocument = 7,
        /// <summary>
        ///新着メッセージで通知設定する/しない
        /// </summary>
        IsNotifyNewArrivalDocuments = 8,

        /// <summary>
        ///受信文書通知時のメッセージを表示する／しない
        /// </summary>
        IsNotifyImport = 9,

        /// <summary>
        ///受信ドキュメント監視
        /// </summary>
        IsSaveHistoryImportDocument = 10,

        /// <summary>
        ///新着文書を通知で通知設定する/しない
        /// </summary>
        IsNotifyNewArrivalWithSound = 11,
        /// <summary>
        ///新着ドキュメントを通知をデフォルトにする/しない
        /// </summary>
        IsUseDefaultSoundNewArrival = 12,

        /// <summary>
        ///新着ドキュメント通知の通知音を設定する
        /// </summary>
        NewArrivalSoundFilePath = 13,
        /// <summary>
        /// 受信文書を通知で通知設定する/しない
        /// </summary>
        IsNotifyImportWithSound = 14,

        /// <summary>
        ///受信ドキュメントを通知をデフォルトにする/しない
        /// </summary>
        IsUseDefaultSoundImport = 15,

        /// <summary>
        ///受信ドキュメント通知の通知音を設定する
        /// </summary>
        ImportSoundFilePath = 16,

        /// <summary>
        ///自動実行開始確認する(Confirm auto-execution start)
        /// </summary>
        IsAutoExecutionStartConfirmationOfExistingFiles = 17,

        /// <summary>
        ///自動実行対象除外拡張子を使う/使わない(Use non-auto-execution extension filters)
        /// </summary>
        IsUseNonAutoExecutionExtensions = 18,

        /// <summary>
        ///自動実行対象除外対象拡張子(Non-auto-execution target extensions)
        /// </summary>
        NonAutoExecutionExtensions = 19,
    }

    /// <summary>
    /// DocumentMonitorSettings
    /// </summary>
    public enum DtDocMonSettingsKind
    {
        /// <summary>
        /// 新着マークの表示する/しない
        /// </summary>
        IsDisplayNewArrivalIcon = 0,

        /// <summary>
        ///サムネイルを表示する/しない
        /// </summary>
        IsDisplayThumbnail = 1,
        /// <summary>
        /// ドキュメントツリー表示時の常に通知する（すべての共有フォルダを表示する/しない）
        /// </summary>
        IsFolderAlwaysDisplayed = 2,
        /// <summary>
        ///通知ウィンドウサイズを常に最前面表示する/しない
        /// </summary>
        IsWindowAlwaysTopmost = 3,
        /// <summary>
        ///新着ドキュメント監視
        /// </summary>
        IsMonitorNewArrival = 4,
        /// <summary>
        ///監視間隔[分]
        /// </summary>
        MonitorIntaval = 5,
        /// <summary>
        ///新着文書通知時のメッセージを表示する/しない
        /// </summary>
        IsNotifyNewArrival = 6,

        /// <summary>
        ///新着ドキュメントを監視する/しない
        /// </summary>
        IsSaveHistoryNewArrivalDocument = 7,
        /// <summary>
        ///新着メッセージで通知設定する/しない
        /// </summary>
        IsNotifyNewArrivalDocuments = 8,

        /// <summary>
        ///受信文書通知時のメッセージを表示する／しない
        /// </summary>
        IsNotifyImport = 9,

        /// <summary>
        ///受信ドキュメント監視
        /// </summary>
        IsSaveHistoryImportDocument = 10,

        /// <summary>
        ///新着文書を通知で通知設定する/しない
        /// </summary>
        IsNotifyNewArrivalWithSound = 11,
        /// <summary>
        ///新着ドキュメントを通知をデフォルトにする/しない
        /// </summary>
        IsUseDefaultSoundNewArrival = 12,

        /// <summary>
        ///新着ドキュメント通知の通知音を設定する
        /// </summary>
        NewArrivalSoundFilePath = 13,
        /// <summary>
        /// 受信文書を通知で通知設定する/しない
        /// </summary>
        IsNotifyImportWithSound = 14,

        /// <summary>
        ///受信ドキュメントを通知をデフォルトにする/しない
        /// </summary>
        IsUseDefaultSoundImport = 15,

        /// <summary>
        ///受信ドキュメント通知の通知音を設定する
        /// </summary>
        ImportSoundFilePath = 16,

        /// <summary>
        ///自動実行開始確認する(Confirm auto-execution start)
        /// </summary>
        IsAutoExecutionStartConfirmationOfExistingFiles = 17,

        /// <summary>
        ///自動実行対象除外拡張子を使う/使わない(Use non-auto-execution extension filters)
        /// </summary>
        IsUseNonAutoExecutionExtensions = 18,

        /// <summary>
        ///自動実行対象除外対象拡張子(Non-auto-execution target extensions)
        /// </summary>
        NonAutoExecutionExtensions = 19,
    }

    /// <summary>
    /// ポップアップウィンドウで使用するアイコンのタイプ
    /// </summary>
    public enum DtNotificationType
    {

        /// <summary>
        /// 未設定
        /// </summary>
        None,

        /// <summary>
        /// 新着アイコンを使用するケース
        /// </summary>
        NEWARRIVAL,

        /// <summary>
        /// 受信アイコンを使用するケース
        /// </summary>
        IMPORT
    }
}
