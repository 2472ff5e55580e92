using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// 可変編集を表すクラスです。
    /// </summary>
    public static class CDtVariableEditorDefines
    {
        /// <summary>
        /// 可変領域モードキー
        /// </summary>
        internal const string VARIABLE_MODE_KEY = "Variable";

        /// <summary>
        /// GetWindowLong / SetWindowLong: ウィンドウスタイルのインデックス
        /// </summary>
        internal const int GWL_STYLE = -16;

        /// <summary>
        /// ウィンドウスタイル: 最大化ボタン
        /// </summary>
        internal const int WS_MAXIMIZEBOX = 0x00010000;

        /// <summary>
        /// ウィンドウスタイル: 最小化ボタン
        /// </summary>
        internal const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID_VARIABLE_EDITOR = "VRE";

        /// <summary>
        /// コンポーネントID
        /// </summary>
        public const string COMPONENT_ID = "Variable";

        /// <summary>
        /// アプリケーション名
        /// </summary>
        public const string APPNAME = "Variable";

        /// <summary>
        /// Pdf線の太さデフォルト値
        /// </summary>
        public const double LINE_THICKNESS_DEFAULT_VALUE = 1.0;

        /// <summary>
        /// Fieldの幅の最小サイズ (DIP + mm)
        /// </summary>
        public const double FIELD_WIDTH_MIN = 40.0;

        /// <summary>
        /// Fieldの高さの最小サイズ (DIP + mm)
        /// </summary>
        public const double FIELD_HEIGHT_MIN = 40.0;

        /// <summary>
        /// Fieldの角度の最大値
        /// </summary>
        public const double FIELD_ANGLE_MAX = 180;

        /// <summary>
        /// Fieldの角度の最小値
        /// </summary>
        public const double FIELD_ANGLE_MIN = -180;

        /// <summary>
        /// Fieldの幅のデフォルトサイズ (DIP + mm)
        /// </summary>
        public const double FIELD_WIDTH_DEFAULT = 200;

        /// <summary>
        /// Fieldの高さのデフォルトサイズ (DIP + mm)
        /// </summary>
        public const double FIELD_HEIGHT_DEFAULT = 50;

        /// <summary>
        /// Fieldの最大サイズ (DIP + mm)
        /// </summary>
        public const double FIELD_SIZE_POSITIOM_MAX = 10000;

        /// <summary>
        /// 文字フィールドの幅のデフォルトサイズ (DIP + mm)
        /// </summary>
        public const double TEXT_FIELD_WIDTH_DEFAULT = FIELD_WIDTH_DEFAULT;

        /// <summary>
        /// 文字フィールドの高さのデフォルトサイズ (DIP + mm)
        /// </summary>
        public const double TEXT_FIELD_HEIGHT_DEFAULT = FIELD_HEIGHT_DEFAULT;

        /// <summary>
        /// 画像フィールドの幅のデフォルトサイズ (DIP + mm)
        /// </summary>
        public const double IMAGE_FIELD_WIDTH_DEFAULT = FIELD_WIDTH_DEFAULT;

        /// <summary>
        /// 画像フィールドの高さのデフォルトサイズ(DIP + mm)
        /// </summary>
        public const double IMAGE_FIELD_HEIGHT_DEFAULT = FIELD_HEIGHT_DEFAULT;

        /// <summary>
        /// フィールドの移動時のキーの移動量(DIP)
        /// </summary>
        public const double FIELD_KEY_MOVEMENT = 5d;

        /// <summary>
        /// フィールドの移動時の最低キーの移動量(DIP)
        /// </summary>
        public const double FIELD_KEY_MINMOVEMENT = 1.0d;

        /// <summary>
        /// フィールドの移動時の透明度((0.0-1.0))
        /// </summary>
        public const double FIELD_MOVING_OPACITYRATE = 0.5d;

        /// <summary>
        /// フィールドの移動時の最低透明度(XPSデータは0.0でも透けず表示されるため、0.5とする。)
        /// </summary>
        public const double FIELD_MOVING_OPACITY_MIN = 0.5d;

        /// <summary>
        /// フィールド複製時の移動量(DIP)
        /// </summary>
        public const double FIELD_DUPLICATE_MOVEMENT = 15d;

        /// <summary>
        /// Fontサイズの少数第x位
        /// </summary>
        public const int FONT_SIZE_DECIMAL_PLACE = 1;

        /// <summary>
        /// スクロールの変更量
        /// </summary>
        public const double SCROLL_OFFSET_CHANGE_VALUE = 1d;

        /// <summary>
        /// ドラックしてフィールドスクロールの変更量
        /// </summary>
        public const double SCROLL_OFFSET_DRAGGINGCHANGE_VALUE = 10d;

        /// <summary>
        /// スクロールのマージン
        /// </summary>
        public const double SCROLL_OFFSET_MARGIN_VALUE = 30d;

        /// <summary>
        /// フィールドFrameのDPI
        /// </summary>
        public const double FIELD_FRAME_DPI = 96.0;

        /// <summary>
        /// 選択ボタン表示文字列
        /// </summary>
        public const string SELECT_OBJECT = "SelectObject";

        /// <summary>
        /// 文字ボタン表示文字列
        /// </summary>
        public const string ADD_TEXT_FIELD = "AddTextField";

        /// <summary>
        /// 画像ボタン表示文字列
        /// </summary>
        public const string ADD_IMAGE_FIELD = "AddImageField";

        /// <summary>
        /// 水平位置 左
        /// </summary>
        public const string HORIZONTAL_ALIGNMENT_LEFT = "Left";
        /// <summary>
        /// 水平位置 中央
        /// </summary>
        public const string HORIZONTAL_ALIGNMENT_CENTER = "Center";
        /// <summary>
        /// 水平位置 右
        /// </summary>
        public const string HORIZONTAL_ALIGNMENT_RIGHT = "Right";
        /// <summary>
        /// 水平位置 均等割り付け
        /// </summary>
        public const string HORIZONTAL_ALIGNMENT_JUSTIFY = "Justify";

        /// <summary>
        /// アプリケーション名
        /// </summary>
        public const string APP_NAME = "VariableEditor";

        /// <summary>
        /// 用語リソース名
        /// </summary>
        public const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_variable_editor.xaml";

        /// <summary>
        /// メッセージリソース名
        /// </summary>
        public const string MESSAGE_RESOURCE_NAME = "ms_elrovo_variable_editor.xml";

        /// <summary>
        /// クリップボードで使うデータ形式
        /// </summary>
        public const string CLIP_DATA_FORMAT = "Selnevel-elroVo-Variable-V301";

        /// <summary>
        /// 段落の始まりにつける文字列
        /// </summary>
        public const string PARAGRAPH_START = "Paragraph_Start";

        /// <summary>
        /// 段落の終わりにつける文字列
        /// </summary>
        public const string PARAGRAPH_END = "Paragraph_End";

        /// <summary>
        /// 改行コード
        /// </summary>
        public const string RETURN = "\r\n";

        /// <summary>
        /// 表示が変になるアプリケーション
        /// </summary>
        public const string EXPLORER_PROCESS_NAME = "EXPLORER.EXE";

        /// <summary>
        /// インチ換算値(mm)
        /// </summary>
        public const double INCH_SCALE = 25.4;

        /// <summary>
        /// インチ単位箇所であることを表す文字列
        /// </summary>
        public const string INCH_MARK = "1";

        /// <summary>
        /// デザイン表示エリア離脱の判定数値（＋-アプリ原点からの座標）
        /// </summary>
        public const double DISPLAY_AREA_JUDGE_SIZE = 30;

        /// <summary>
        /// ロガーです。
        /// </summary>
        internal static CIwLogger Logger
        {
            // The logger is fetched by module ID on every access. The undo command fetches it
            // twice per call, once at the start and once in finally.
            get { return CIwLogManager.GetLogger(CDtVariableEditorDefines.MODULE_ID_VARIABLE_EDITOR); }
        }

        /// <summary>
        /// 対象のインスタンスからメッセージIDを返します。
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="messageID"></param>
        /// <returns></returns>
        internal static string GetMessageID(Exception ex, string messageID)
        {
            // A null exception, or any other exception type, falls through to the messageID passed
            // in.
            CDtVariableCommonException exception = ex as CDtVariableCommonException;
            if (null != exception)
            {
                return exception.MessageID;
            }

            //このメソッドは例外以外も呼ぶが、その場合は指定されたメッセージIDを返す。
            return messageID;
        }
                
        /// <summary>
        /// メッセージIDを出力用に変換して返します。
        /// </summary>
        /// <param name="i_MessageNum">変換対象値</param>
        internal static string GetMessageID(string i_MessageNum)
        {
            // Null or empty input gives an empty string.
            if (!string.IsNullOrEmpty(i_MessageNum))
            {
                // Every "MG_" in the string is removed, not only a leading one: MG_E001 becomes
                // E001. The match is case-sensitive, so "mg_" is kept.
                return i_MessageNum.Replace("MG_", "");
            }
            return string.Empty;
        }
    }
}
