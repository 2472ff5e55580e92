using System;
using System.IO;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>Browserモジュールのメッセージ定数を定義したクラスです。</summary>
    public static class CDtBrowserMessageConstants
    {
        #region Browserのメッセージ

        /// <summary>メッセージ："指定されたXMLファイルの内容が不正です。詳細：{0}"</summary>
        public const string MESSAGE_XML_FILE_ERROR = "指定されたXMLファイルの内容が不正です。詳細：{0}";

        /// <summary>メッセージ："次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}"</summary>
        public const string MESSAGE_XML_ATTRIBUTE_ERROR_FORMAT = "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}";

        /// <summary>メッセージ："XML設定ファイルの読込み時にエラーが発生しました。"</summary>
        public const string MESSAGE_XML_LOAD_ERROR = "XML設定ファイルの読込み時にエラーが発生しました。";

        /// <summary>メッセージ："XML設定ファイル保存時にエラーが発生しました。"</summary>
        public const string MESSAGE_XML_SAVE_ERROR = "XML設定ファイル保存時にエラーが発生しました。";

        /// <summary>メッセージ："引数をnullにすることはできません。"</summary>
        public const string MESSAGE_ARGUMENT_NULL_EXCEPTION = "引数をnullにすることはできません。";

        /// <summary>メッセージ："インスタンスの生成に失敗しました。"</summary>
        public const string MESSAGE_CREATE_INSTANCE_EXCEPTION = "インスタンスの生成に失敗しました。";

        /// <summary>メッセージ："アセンブリが存在しません。"</summary>
        public const string MESSAGE_ASSEMBLY_NOT_FOUND_EXCEPTION = "アセンブリが存在しません。";

        /// <summary>メッセージ："共通ダイアログの初期化に失敗しました。"</summary>
        public const string MESSAGE_COMMON_DIALOG_INITIALIZE_FAILED_EXCEPTION = "共通ダイアログの初期化に失敗しました。";

        /// <summary>メッセージ："共通ダイアログのクローズ処理に失敗しました"</summary>
        public const string MESSAGE_COMMON_DIALOG_CLOSE_FAILED_EXCEPTION = "共通ダイアログのクローズ処理に失敗しました。";

        /// <summary>メッセージ："アイテムが存在しません。"</summary>
        public const string MESSAGE_VIEW_ITEM_NOT_FOUND_EXCEPTION = "アイテムが存在しません。";

        #endregion

        #region メッセージID (CDtBrowserMessageBoxHelper.GetMessageData のキー)

        /// <summary>メッセージID：送信ボタン/ホットフォルダの作成・更新の失敗</summary>
        public const string MG_BRW_0001 = "MG_BRW_0001";

        /// <summary>メッセージID：送信ボタンの削除の失敗</summary>
        public const string MG_SND_0017 = "MG_SND_0017";

        /// <summary>メッセージID：送信ボタンのフォルダに文書が残っているため削除できない</summary>
        public const string MG_SND_0018 = "MG_SND_0018";

        #endregion
    }

    /// <summary>Browserモジュールのモジュール情報定数を定義したクラスです。</summary>
    public static class CDtBrowserModuleIdConstants
    {
        #region ショートモジュールID
        /// <summary>モジュールコード：MCM　モジュール名称：BrowserCommon</summary>
        public const string MODULE_SHORT_ID_BROWSER_COMMON = "MCM";

        /// <summary>モジュールコード：MMB　モジュール名称：MainBrowser</summary>
        public const string MODULE_SHORT_ID_MAIN_BROWSER = "MMB";

        /// <summary>モジュールコード："MOC"　モジュール名称：OutputActionFolder</summary>
        public const string MODULE_SHORT_ID_OUTPUT_ACTION_FOLDER = "MOC";

        /// <summary>モジュールコード："MOA"　モジュール名称：OutputApplication</summary>
        public const string MODULE_SHORT_ID_OUTPUT_APPLICATION = "MOA";

        /// <summary>モジュールコード："MOB"　モジュール名称：OutputBinderEditor</summary>
        public const string MODULE_SHORT_ID_OUTPUT_BINDER_EDITOR = "MOB";

        /// <summary>モジュールコード："MOO"　モジュール名称：OutputCooperativeFolder</summary>
        public const string MODULE_SHORT_ID_OUTPUT_COOPERATIVE_FOLDER = "MOO";

        /// <summary>モジュールコード："MOE"　モジュール名称：OutputEditProperty</summary>
        public const string MODULE_SHORT_ID_OUTPUT_EDIT_PROPERTY = "MOE";

        /// <summary>モジュールコード："MOF"　モジュール名称：OutputFax</summary>
        public const string MODULE_SHORT_ID_OUTPUT_FAX = "MOF";

        /// <summary>モジュールコード："MOM"　モジュール名称：OutputMail</summary>
        public const string MODULE_SHORT_ID_OUTPUT_MAIL = "MOM";

        /// <summary>モジュールコード："MOP"　モジュール名称：OutputPrinter</summary>
        public const string MODULE_SHORT_ID_OUTPUT_PRINTER = "MOP";

        /// <summary>モジュールコード："MOU"　モジュール名称：OutputUniflowFolder</summary>
        public const string MODULE_SHORT_ID_OUTPUT_UNIFLOW_FOLDER = "MOU";

        /// <summary>モジュールコード："MHA"　モジュール名称：AutoImport</summary>
        public const string MODULE_SHORT_ID_AUTO_IMPORT = "MHA";

        /// <summary>モジュールコード："MST"　モジュール名称：ScanTwain</summary>
        public const string MODULE_SHORT_ID_SCAN_TWAIN = "MST";

        /// <summary>モジュールコード："MVW"　モジュール名称：View</summary>
        public const string MODULE_SHORT_ID_VIEW = "MVW";

        /// <summary>モジュールコード："MVC"　モジュール名称：ViewCommon</summary>
        public const string MODULE_SHORT_ID_VIEW_COMMON = "MVC";

        /// <summary>モジュールコード："MDC"　モジュール名称：DialogCommon</summary>
        public const string MODULE_SHORT_ID_DIALOG_COMMON = "MDC";

        /// <summary>モジュールコード："MDB"　モジュール名称：DialogCabinet</summary>
        public const string MODULE_SHORT_ID_DIALOG_CABINET = "MDB";

        /// <summary>モジュールコード："MDI"　モジュール名称：DialogInput</summary>
        public const string MODULE_SHORT_ID_DIALOG_INPUT = "MDI";

        /// <summary>モジュールコード："MDO"　モジュール名称：DialogOutput</summary>
        public const string MODULE_SHORT_ID_DIALOG_OUTPUT = "MDO";

        /// <summary>モジュールコード："MMV"　モジュール名称：ViewModel</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL = "MMV";

        /// <summary>モジュールコード："MMC"　モジュール名称：ViewModelCommon</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_COMMON = "MMC";

        /// <summary>モジュールコード："MML"　モジュール名称：ViewModelLogic</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_LOGIC = "MML";

        /// <summary>モジュールコード："MMU"　モジュール名称：ViewModelUI</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_UI = "MMU";

        /// <summary>モジュールコード："MCA"　モジュール名称：ViewModelCommandApplication</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_COMMAND_APPLICATION = "MCA";

        /// <summary>モジュールコード："MCB"　モジュール名称：ViewModelCommandCabinet</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_COMMAND_CABINET = "MCB";

        /// <summary>モジュールコード："MCI"　モジュール名称：ViewModelCommandInput</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_COMMAND_INPUT = "MCI";

        /// <summary>モジュールコード："MCO"　モジュール名称：ViewModelCommandOutput</summary>
        public const string MODULE_SHORT_ID_VIEWMODEL_COMMAND_OUTPUT = "MCO";

        /// <summary>モジュールコード："MBL"　モジュール名称：BrowserLib</summary>
        public const string MODULE_SHORT_ID_BROWSERLIB = "MBL";

        /// <summary>モジュールコード："MBW"　モジュール名称：WebBrowserPreview</summary>
        public const string MODULE_SHORT_ID_WEBBROWSERPREVIEW = "MBW";
        #endregion

        #region モジュールID
        /// <summary>モジュールコード：MCM　モジュール名称：BrowserCommon</summary>
        public const string MODULE_ID_BROWSER_COMMON = "MCM";

        /// <summary>モジュールコード：MMB　モジュール名称：MainBrowser</summary>
        public const string MODULE_ID_MAIN_BROWSER = "MMB";

        /// <summary>モジュールコード："MOC"　モジュール名称：OutputActionFolder</summary>
        public const string MODULE_ID_OUTPUT_ACTION_FOLDER = "MOC";

        /// <summary>モジュールコード："MOA"　モジュール名称：OutputApplication</summary>
        public const string MODULE_ID_OUTPUT_APPLICATION = "MOA";

        /// <summary>モジュールコード："MOB"　モジュール名称：OutputBinderEditor</summary>
        public const string MODULE_ID_OUTPUT_BINDER_EDITOR = "MOB";

        /// <summary>モジュールコード："MOO"　モジュール名称：OutputCooperativeFolder</summary>
        public const string MODULE_ID_OUTPUT_COOPERATIVE_FOLDER = "MOO";

        /// <summary>モジュールコード："MOE"　モジュール名称：OutputEditProperty</summary>
        public const string MODULE_ID_OUTPUT_EDIT_PROPERTY = "MOE";

        /// <summary>モジュールコード："MOF"　モジュール名称：OutputFax</summary>
        public const string MODULE_ID_OUTPUT_FAX = "MOF";

        /// <summary>モジュールコード："MOM"　モジュール名称：OutputMail</summary>
        public const string MODULE_ID_OUTPUT_MAIL = "MOM";

        /// <summary>モジュールコード："MOP"　モジュール名称：OutputPrinter</summary>
        public const string MODULE_ID_OUTPUT_PRINTER = "MOP";

        /// <summary>モジュールコード："MOU"　モジュール名称：OutputUniflowFolder</summary>
        public const string MODULE_ID_OUTPUT_UNIFLOW_FOLDER = "MOU";

        /// <summary>モジュールコード："MHA"　モジュール名称：AutoImport</summary>
        public const string MODULE_ID_AUTO_IMPORT = "MHA";

        /// <summary>モジュールコード："MST"　モジュール名称：ScanTwain</summary>
        public const string MODULE_ID_SCAN_TWAIN = "MST";

        /// <summary>モジュールコード："MVW"　モジュール名称：View</summary>
        public const string MODULE_ID_VIEW = "MVW";

        /// <summary>モジュールコード："MDC"　モジュール名称：DialogCommon</summary>
        public const string MODULE_ID_DIALOG_COMMON = "MDC";

        /// <summary>モジュールコード："MDB"　モジュール名称：DialogCabinet</summary>
        public const string MODULE_ID_DIALOG_CABINET = "MDB";

        /// <summary>モジュールコード："MDI"　モジュール名称：DialogInput</summary>
        public const string MODULE_ID_DIALOG_INPUT = "MDI";

        /// <summary>モジュールコード："MDO"　モジュール名称：DialogOutput</summary>
        public const string MODULE_ID_DIALOG_OUTPUT = "MDO";

        /// <summary>モジュールコード："MMV"　モジュール名称：ViewModel</summary>
        public const string MODULE_ID_VIEWMODEL = "MMV";

        /// <summary>モジュールコード："MMC"　モジュール名称：ViewModelCommon</summary>
        public const string MODULE_ID_VIEWMODEL_COMMON = "MMC";

        /// <summary>モジュールコード："MML"　モジュール名称：ViewModelLogic</summary>
        public const string MODULE_ID_VIEWMODEL_LOGIC = "MML";

        /// <summary>モジュールコード："MMU"　モジュール名称：ViewModelUI</summary>
        public const string MODULE_ID_VIEWMODEL_UI = "MMU";

        /// <summary>モジュールコード："MCA"　モジュール名称：ViewModelCommandApplication</summary>
        public const string MODULE_ID_VIEWMODEL_COMMAND_APPLICATION = "MCA";

        /// <summary>モジュールコード："MCB"　モジュール名称：ViewModelCommandCabinet</summary>
        public const string MODULE_ID_VIEWMODEL_COMMAND_CABINET = "MCB";

        /// <summary>モジュールコード："MCI"　モジュール名称：ViewModelCommandInput</summary>
        public const string MODULE_ID_VIEWMODEL_COMMAND_INPUT = "MCI";

        /// <summary>モジュールコード："MCO"　モジュール名称：ViewModelCommandOutput</summary>
        public const string MODULE_ID_VIEWMODEL_COMMAND_OUTPUT = "MCO";

        /// <summary>モジュールコード："MBL"　モジュール名称：BrowserLib</summary>
        public const string MODULE_ID_BROWSERLIB = "MBL";

        /// <summary>モジュールコード："TDM"　モジュール名称：TaskTray_DocumentMonitor</summary>
        public const string MODULE_ID_TASKTRAY_DOCUMENTMONITOR = "TDM";

        /// <summary>モジュールコード："MBW"　モジュール名称：WebBrowserPreview</summary>
        public const string MODULE_ID_WEBBROWSERPREVIEW = "MBW";
        #endregion

        #region クラスID

        /// <summary>計測対象クラスID：ファイル参照ダイアログ</summary>
        public const string CLASS_ID_FILE_DIALOG = "10";

        /// <summary>計測対象クラスID：ファイルを開く</summary>
        public const string CLASS_ID_OPEN_FILE_DIALOG = "11";

        /// <summary>計測対象クラスID：ファイル保存ダイアログ</summary>
        public const string CLASS_ID_SAVE_FILE_DIALOG = "12";

        /// <summary>計測対象クラスID：フォルダ参照ダイアログ</summary>
        public const string CLASS_ID_FOLDER_BROWSER_DIALOG = "13";

        /// <summary>計測対象クラスID：BrowserFileUtility</summary>
        public const string CLASS_ID_BROWSER_FILE_UTILITY = "14";

        /// <summary>計測対象クラスID：外部出力アイコン</summary>
        public const string CLASS_ID_OUTER_OUTPUT_ICON = "20";

        #endregion
    }

    /// <summary>プレビューのメッセージ定数を管理するクラスです。</summary>
    public static class CDtPreviewMessageConstants
    {
        #region プレビューのメッセージ

        /// <summary>プレビュープラグインの初期化時にエラーもしくは警告が発生しました。</summary>
        public const string MESSAGE_PREVIEW_INITIALIZE_FAILED_EXCEPTION = "プレビュープラグインの初期化時にエラーが発生しました。";

        /// <summary>プレビュープラグインの終了時にエラーもしくは警告が発生しました。</summary>
        public const string MESSAGE_PREVIEW_FINALIZE_FAILED_EXCEPTION = "プレビュープラグインの終了時にエラーが発生しました。";

        /// <summary>プレビュープラグインのファイル総ページ数返却時にエラーもしくは警告が発生しました。</summary>
        public const string MESSAGE_PREVIEW_GET_PAGENUM_FAILED_EXCEPTION = "プレビュープラグインのファイル総ページ数返却時にエラーが発生しました。";

        /// <summary>プレビュープラグインのビットマップイメージ生成返却時にエラーもしくは警告が発生しました。</summary>
        public const string MESSAGE_PREVIEW_GET_FRAME_FAILED_EXCEPTION = "プレビュープラグインのビットマップイメージ生成返却時にエラーが発生しました。";

        /// <summary>プレビュープラグインの全ページサイズ返却時にエラーもしくは警告が発生しました</summary>
        public const string MESSAGE_PREVIEW_GET_ALL_PAGESIZE_FAILED_EXCEPTION = "プレビュープラグインの全ページサイズ返却時にエラーが発生しました。";
        #endregion
    }

    /// <summary>AttachmentCanvasで使用する定数を定義したクラスです。</summary>
    public static class CDtBrowserPresentationConstants
    {
        #region AttachmentCanvasで使用する定数
        
        /// <summary>ファイルリスト画面が1度に表示するアイテムの行が5行</summary>
        public const int THUMBNAILDISPLAYLINE_5 = 5;

        /// <summary>ファイルリスト画面が1度に表示するアイテムの行が4行</summary>
        public const int THUMBNAILDISPLAYLINE_4 = 4;

        /// <summary>ファイルリスト画面が1度に表示するアイテムの行が3行</summary>
        public const int THUMBNAILDISPLAYLINE_3 = 3;

        /// <summary>ファイルリスト画面が1度に表示するアイテムの行が2行</summary>
        public const int THUMBNAILDISPLAYLINE_2 = 2;
        
        /// <summary>ファイルリスト一覧の最小の幅</summary>
        public const double FILELISTVIEW_MIN_WIDTH = 100;

        /// <summary>オートスクロールが発生する上下35の領域幅をセット（Orizuru_ReUse:iW_Develop4_O_111参照）</summary>
        public const double AUTO_SCROLL_AREA_HEIGHT = 35;

        /// <summary>クロール可能状態を判定するしきい値</summary>
        public const int CRAWLING_STATE_COUNT = -10;

        #endregion

        #region AttachmentCanvasの更新処理Key
        
        /// <summary>Fax利用可能かどうかの判定を更新する要求Key</summary>
        public const string KEY_UPDATE_ISVALIDFAXLIBLICENCE = "IsValidFaxLibLicence";

        /// <summary>メインフレーム以外のフォルダモニターを開始しているかの判定を更新する要求Key</summary>
        public const string KEY_UPDATE_FOLDER_MONITOR = "SelectedFileListItems";
        
        #endregion
    }

    /// <summary>ブラウザ画面のアイコン定数を定義したクラスです。</summary>
    public static class CDtIconSizeConstants
    {
        /// <summary>アイコン　小サイズ</summary>
        public const int SMALL_ICON_SIZE = 16;

        /// <summary>アイコン　大サイズ</summary>
        public const int LARGE_ICON_SIZE = 32;

        /// <summary>アイコン　ツールチップサイズ</summary>
        public const int TOOLTIP_ICON_SIZE = 48;
    }

    #region Shell関連定数

    /// <summary>
    /// ファイル関連付け、関連コマンドの取得フラグです。
    /// </summary>
    [Flags]
    public enum ASSOCF : int
    {
        /// <summary>初期化なし</summary>
        NONE = 0x00000000,
        /// <summary>初期化フラグ 特別な処理を行わない</summary>
        INIT_NOREMAPCLSID = 0x00000001,
        /// <summary>初期化フラグ 実行ファイルのパスを使用する</summary>
        INIT_BYEXENAME = 0x00000002,
        /// <summary>ファイルを開く特殊な処理</summary>
        OPEN_BYEXENAME = 0x00000002,
        /// <summary>初期化フラグ 全文字種がワイルドカードの場合のデフォルト値を設定する</summary>
        INIT_DEFAULTTOSTAR = 0x00000004,
        /// <summary>初期化フラグ 全文字種がワイルドカードのでデフォルトフォルダを返す</summary>
        INIT_DEFAULTTOFOLDER = 0x00000008,
        /// <summary>初期化フラグ ユーザーの設定を考慮しない</summary>
        NOUSERSETTINGS = 0x00000010,
        /// <summary>初期化フラグ 文字数を制限しない</summary>
        NOTRUNCATE = 0x00000020,
        /// <summary>初期化フラグ 対象として返すエントリがあるかチェックを行わない</summary>
        VERIFY = 0x00000040,
        /// <summary>RunDLL32の判定で RunDLL の文字列を削除</summary>
        REMAPRUNDLL = 0x00000080,
        /// <summary>修正しても問題がないが、記述していない</summary>
        NOFIXUPS = 0x00000100,
        /// <summary>クラスの取得先を RootClass から手動で設定する</summary>
        IGNOREBASECLASS = 0x00000200,
        /// <summary>未知の属性を無視する</summary>
        INIT_IGNOREUNKNOWN = 0x00000400,
        /// <summary>プログラム ID の値を使用する</summary>
        INIT_FIXED_PROGID = 0x00000800,
        /// <summary>拡張子は取得しない</summary>
        IS_PROTOCOL = 0x00001000,
        /// <summary>ファイル拡張子を取得リソースに使用する</summary>
        INIT_FOR_FILE = 0x00002000,
    }

    /// <summary>取得する文字情報列挙体です</summary>
    [Flags]
    public enum ASSOCSTR : int
    {
        /// <summary>文字情報なし</summary>
        NONE = 0x00000000,
        /// <summary>COMMAND 取得する文字情報は、拡張子、プロトコル、MIME の種類の動詞です。 </summary>
        COMMAND,
        /// <summary>EXECUTABLE 取得する文字情報は、拡張子、プロトコル、MIME の種類の実行ファイルのパスです。</summary>
        EXECUTABLE,
        /// <summary>FRIENDLYDOCNAME 取得する文字情報は、拡張子、プロトコル、MIME の種類の表示名です。</summary>
        FRIENDLYDOCNAME,
        /// <summary>FRIENDLYAPPNAME 取得する文字情報は、拡張子、プロトコル、MIME の種類と関連付けられた実行名です。</summary>
        FRIENDLYAPPNAME,
        /// <summary>NOOPEN 取得する文字情報は、 動詞に "open" を指定できない 旨の文字情報です。</summary>
        NOOPEN,
        /// <summary>SHELLNEWVALUE 取得する文字情報は、このハンドラーのキーの下に格納されているサブキーのうち、Command、DDEApplication、または ShellExecute が指定されているもの (shellnew) で使用され る実行動作を制御するサブキーの名前です。</summary>
        SHELLNEWVALUE,
        /// <summary>DDECOMMAND 取得する文字情報は、DDE コマンド文字列です。</summary>
        DDECOMMAND,
        /// <summary>DDEIFEXEC 取得する文字情報は、cd に結果が格納されないときに使用する DDE コマンド文字列です。</summary>
        DDEIFEXEC,
        /// <summary>DDEAPPLICATION 取得する文字情報は、DDE アプリケーション名です。</summary> 
        DDEAPPLICATION,
        /// <summary>DDETOPIC 取得する文字情報は、DDE トピック名です。</summary>
        DDETOPIC,
        /// <summary>INFOTIP 取得する文字情報は、Web サイトの説明文字列です。 説明文字列は、アプリケーションのインストール に使用したり、ヘルプファイルを参照するために使用します。</summary>
        INFOTIP,
        /// <summary>QUICKTIP 取得する文字情報は、Windows Him で使用される簡易説明文字列です。</summary>
        QUICKTIP,
        /// <summary>TILEINFO 取得する文字情報は、複数サイズでビューに表示する一連のプロパティ識別子で構成された文字列です。</summary>
        TILEINFO,
        /// <summary>CONTENTTYPE 取得する文字情報は、ファイルの MIME 形式の文字情報です。 HKEY_CLASSES_ROOT のサブキー下 の Content Type エントリから取得した情報が使用されます。</summary>
        CONTENTTYPE,
        /// <summary>DEFAULTICON 取得する文字情報は、ファイルのアイコンのアイコン ハンドルです。 なお、アイコンのインデックス値は、符号付き 10 進数の隣の ASCII 文字 (コンマを含む) に追加されます。</summary>
        DEFAULTICON,
        /// <summary>SHELLEXTENSION 取得する文字列は HKCR の「Shell」フォルダ下の「Shellex」フォルダ下にて実行対象の CLSID と
        /// して登録されている文字列</summary>
        SHELLEXTENSION,
        /// <summary>DROPTARGET 取得する文字情報は、ドロップ ターゲットの処理を制御する COM オブジェクトの文字列表現の CLSID です。</summary>
        DROPTARGET,
        /// <summary>DELEGATEEXECUTE デリゲート処理を行うCOMオブジェクトを指定します</summary>
        DELEGATEEXECUTE,
        /// <summary>ASSOCSTR_SUPPORTED_URI_PROTOCOLS これはサポートされているURIプロトコルのスキーム名で、
        /// 新しいStoreAppsを起動するために使用されます</summary>
        SUPPORTED_URI_PROTOCOLS,
        /// <summary>終端文字</summary>
        MAX,
    }
    #endregion

    /// <summary>
    /// String constants the browser joins into names, paths and log texts.
    /// </summary>
    public static class CDtBrowserConstants
    {
        #region public

        /// <summary>
        /// Empty string (a cleared path or name).
        /// </summary>
        public const string EMPTY_STRING = "";

        /// <summary>
        /// Period, between a class and a method name and before a file extension.
        /// </summary>
        public const string STRING_PERIOD = ".";

        /// <summary>
        /// Folder separator of the running system, between a folder path and a file name.
        /// </summary>
        public static readonly string SEPARATOR = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Half-width space, between the words of a search text.
        /// </summary>
        public const char ASCII_SPACE = ' ';

        /// <summary>
        /// Full-width space, between the words of a search text.
        /// </summary>
        public const char ZENKAKU_SPACE = '\u3000';

        /// <summary>
        /// Half-width colon, between a property name and its value in a search text.
        /// </summary>
        public const string ASCII_SPLIT_COLON = ":";

        /// <summary>
        /// Full-width colon, between a property name and its value in a search text.
        /// </summary>
        public const string ZENKAKU_SPLIT_COLON = "\uFF1A";

        /// <summary>
        /// Index of the first element.
        /// </summary>
        public const int FIRST_INDEX = 0;

        #endregion
    }
}
