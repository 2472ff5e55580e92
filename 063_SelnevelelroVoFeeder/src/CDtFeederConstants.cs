using System.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィーダの定数クラス。
    /// </summary>
    public static class CDtFeederConstants
    {
        /// <summary>
        /// モジュール略称ID
        /// </summary>
        public const string MODULE_SHORT_ID_FEEDER = "FED";

        ///<summary>
        ///フォルダ名(Feeder 登録場所を判別するための定義)
        ///</summary>
        public const string FEEDER_FOLDER = "Feeder";

        /// <summary>
        /// モジュールID。
        /// </summary>
        public const string MODULE_ID_FEEDER = "FED";

        /// <summary>
        /// 製品名。
        /// </summary>
        public const string ELROVO = "elroVo";

        /// <summary>
        /// 「or above」での日付の範囲指定に使う文字列
        /// </summary>
        public const string RANGE_OR_ABOVE = "or above";

        /// <summary>
        /// 「or below」での日付の範囲指定に使う文字列
        /// </summary>
        public const string RANGE_OR_BELOW = "or below";

        /// <summary>
        /// ファイル名。
        /// </summary>
        public const string MS_ELROVO_FEEDER_XML = "ms_elrovo_feeder.xml";

        /// <summary>
        /// ファイル名。
        /// </summary>
        public const string FEEDER_WINDOW_XML = "FeederWindow.xml";


        /// <summary>
        /// ファイル名。
        /// </summary>
        public readonly static string USERDATA_FEEDER_WINDOW_XML_PATH =
            CIwAppEnvironment.GetLocalAppDataPath(CDtFeederConstants.FEEDER_FOLDER) +
            Path.DirectorySeparatorChar +
            CDtFeederConstants.FEEDER_WINDOW_XML;


        /// <summary>
        /// ファイル名。
        /// </summary>
        public readonly static string PROGRAMDATA_FEEDER_WINDOW_XML_PATH =
            CIwAppEnvironment.GetCommonAppDataPath(CDtFeederConstants.FEEDER_FOLDER) +
            Path.DirectorySeparatorChar +
            CDtFeederConstants.FEEDER_WINDOW_XML;


        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_WIDTH = "Width";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_HEIGHT = "Height";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_TOP = "Top";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_LEFT = "Left";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_PANE_STATUS = "PaneStatus";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_FEEDER_DESCRIPTIONPANE = "Selnevel.elroVo.Feeder.DescriptionPane";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_COLUMN_STATUS = "ColumnStatus";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_SORTTARGETCOLUMN = "sortTargetColumn";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_ISASCSORT = "isAscSort";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_TITLE_COLUMN = "Selnevel.elroVo.Feeder.Tilte";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_LEVEL_COLUMN = "Selnevel.elroVo.Feeder.Level";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_STATUS_COLUMN = "Selnevel.elroVo.Feeder.Status";

        /// <summary>
        /// 属性名。
        /// </summary>
        public const string NAME_DATE_COLUMN = "Selnevel.elroVo.Feeder.Date";

        ///***************************************************************************/
        // 以下メッセージ定義
        ///***************************************************************************/
        /// <summary>
        /// 「指定されたXMLファイルの内容が不正です。」
        /// 発生条件： XML設定ファイルの内容が想定外の場合。
        /// </summary>
        public const string MESSAGE_XML_FILE_ERROR = "指定されたXMLファイルの内容が不正です。詳細：{0}";

        /// <summary>
        /// 「次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}」
        /// 発生条件：  XMLElementから属性が取得できなかった場合。
        /// </summary>
        public const string MESSAGE_XML_ATTRIBUTE_ERROR_FORMAT = "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}";

        /// <summary>
        /// 「XML設定ファイルの読込み時にエラーが発生しました。」
        /// 発生条件： XML設定ファイルの読み込みが失敗した場合。
        /// </summary>
        public const string MESSAGE_XML_LOAD_ERROR = "XML設定ファイルの読込み時にエラーが発生しました。";

        /// <summary>
        /// 「XML設定ファイル保存時にエラーが発生しました。」
        /// 保存不可の場合。
        /// </summary>
        public const string MESSAGE_XML_SAVE_ERROR = "XML設定ファイル保存時にエラーが発生しました。";

        /// <summary>
        /// 「引数をnullにすることはできません。」
        /// </summary>
        public const string MESSAGE_ARGUMENT_NULL_EXCEPTION = "引数をnullにすることはできません。";

        /// <summary>
        /// 「インスタンスの生成に失敗しました。」
        /// </summary>
        public const string MESSAGE_CREATE_INSTANCE_EXCEPTION = "インスタンスの生成に失敗しました。";

        /// <summary>
        /// 「アセンブリが存在しません。」
        /// アセンブリが見つからない場合
        /// </summary>
        public const string MESSAGE_ASSEMBLY_NOT_FOUND_EXCEPTION = "アセンブリが存在しません。";

        /// <summary>
        /// 「共通ダイアログの初期化に失敗しました。」
        /// 共通ダイアログの初期化に失敗した場合
        /// </summary>
        public const string MESSAGE_COMMON_DIALOG_INITIALIZE_FAILED_EXCEPTION = "共通ダイアログの初期化に失敗しました。";

        /// <summary>
        /// 「共通ダイアログのクローズ処理に失敗しました。」
        /// 共通ダイアログのクローズ処理に失敗した場合
        /// </summary>
        public const string MESSAGE_COMMON_DIALOG_CLOSE_FAILED_EXCEPTION = "共通ダイアログのクローズ処理に失敗しました。";

        /// <summary>
        /// 「アイテムが存在しません。」
        /// viewItemが見つからない場合。
        /// </summary>
        public const string MESSAGE_VIEW_ITEM_NOT_FOUND_EXCEPTION = "アイテムが存在しません。";
    }
}
