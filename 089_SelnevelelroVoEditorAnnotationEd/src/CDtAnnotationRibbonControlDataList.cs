/*
 * Defines the Annotation editor's ribbon: string keys for each control, pack URIs for small and
 * large icons, and one list that describes the controls. Each key is a constant starting with
 * "Annotation_" or "Signature_". Each icon URI is joined from a base folder constant and a file
 * name at compile time. On first read, the RibbonControlDataList getter builds
 * CDtRibbonControlData entries from these constants and from three private mode key lists. It
 * drops the export-favorite entry unless CDtCommonDefines.IsStandardEdition is true.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    using System.Collections.Generic;
    using Selnevel.elroVo.CommonUI.Controls.Ribbon;
    using Selnevel.elroVo.CommonUI.ToolBarDialog;
    using Selnevel.elroVo.Editor.Integrate.CommonUI;
    using Selnevel.elroVo.Editor.Integrate.Common;

    /// <summary>
    /// Annotationのリボンのコントロールデータのリストです。
    /// </summary>
    internal static class CDtAnnotationRibbonControlDataList
    {
        #region Ribbon API

        /// <summary>
        /// お気に入りグループキー
        /// </summary>
        public const string GROUP_FAVORITE = "Annotation_GROUP_FAVORITE";


        /// <summary>
        /// お気に入りボタンギャラリーキー
        /// </summary>
        public const string GALLERY_FAVORITE = "Annotation_GALLERY_FAVORITE";

        /// <summary>
        /// お気に入り追加キー
        /// </summary>
        public const string ADD_FAVORITE = "Annotation_ADD_FAVORITE";

        /// <summary>
        /// お気に入りエクスポートキー
        /// </summary>
        public const string EXPORT_FAVORITE = "Annotation_EXPORT_FAVORITE";

        /// <summary>
        /// モードグループキー
        /// </summary>
        public const string GROUP_MODE = "Annotation_GROUP_MODE";

        /// <summary>
        /// オブジェクト編集モードキー
        /// </summary>
        public const string SELECT_OBJECT = "Annotation_SELECT_OBJECT";

        /// <summary>
        /// テキスト編集モードキー
        /// </summary>
        public const string SELECT_TEXT = "Annotation_SELECT_TEXT";

        /// <summary>
        /// 手での操作
        /// </summary>
        public const string GRAB = "Annotation_GRAB";

        /// <summary>
        /// 選択モードキー
        /// </summary>
        public const string SELECT_AREA = "Annotation_SELECT_AREA";

        /// <summary>
        /// オブジェクト作成モード長方形
        /// </summary>
        public const string SQUARE = "Annotation_SQUARE";

        /// <summary>
        /// オブジェクト作成モード多角形
        /// </summary>
        public const string POLYGON = "Annotation_POLYGON";

        /// <summary>
        /// 複数挿入。
        /// </summary>
        public const string INSERT_MULTIPLE = "Annotation_INSERT_MULTIPLE";

        /// <summary>
        /// 注釈グループキー
        /// </summary>
        public const string GROUP_OBJECT = "Annotation_GROUP_OBJECT";

        /// <summary>
        /// 注釈ギャラリーキー
        /// </summary>
        public const string GALLERY_OBJECT = "Annotation_GALLERY_OBJECT";

        /// <summary>
        /// オブジェクト作成テキストキー
        /// </summary>
        public const string OBJECT_TEXT = "Annotation_OBJECT_TEXT";

        /// <summary>
        /// オブジェクト作成テキストボックスキー
        /// </summary>
        public const string OBJECT_TEXTBOX = "Annotation_OBJECT_TEXTBOX";

        /// <summary>
        /// オブジェクト作成コメントキー
        /// </summary>
        public const string OBJECT_COMMENT = "Annotation_OBJECT_COMMENT";

        /// <summary>
        /// オブジェクト作成直線キー
        /// </summary>
        public const string OBJECT_LINE = "Annotation_OBJECT_LINE";

        /// <summary>
        /// オブジェクト作成四角キー
        /// </summary>
        public const string OBJECT_RECTANGLE = "Annotation_OBJECT_RECTANGLE";

        /// <summary>
        /// オブジェクト作成楕円キー
        /// </summary>
        public const string OBJECT_ELLIPSE = "Annotation_OBJECT_ELLIPSE";

        /// <summary>
        /// オブジェクト作成多角形キー
        /// </summary>
        public const string OBJECT_POLYGON = "Annotation_OBJECT_POLYGON";

        /// <summary>
        /// オブジェクト作成折れ線キー
        /// </summary>
        public const string OBJECT_CONNECTEDLINES = "Annotation_OBJECT_CONNECTEDLINES";

        /// <summary>
        /// オブジェクト作成フリー線キー
        /// </summary>
        public const string OBJECT_FREELINE = "Annotation_OBJECT_FREELINE";

        /// <summary>
        /// オブジェクト作成マーカーキー
        /// </summary>
        public const string OBJECT_MARKER = "Annotation_OBJECT_MARKER";

        /// <summary>
        /// オブジェクト作成型抜き（四角）キー
        /// </summary>
        public const string OBJECT_MASK_RECTANGLE = "Annotation_OBJECT_MASK_RECTANGLE";

        /// <summary>
        /// オブジェクト作成型抜き（楕円）キー
        /// </summary>
        public const string OBJECT_MASK_ELLIPSE = "Annotation_OBJECT_MASK_ELLIPSE";

        /// <summary>
        /// オブジェクト作成画像挿入キー
        /// </summary>
        public const string OBJECT_INSERT_IMAGE = "Annotation_OBJECT_INSERT_IMAGE";

        /// <summary>
        /// スタンプ編集モードグループキー
        /// </summary>
        public const string GROUP_STAMP = "Annotation_GROUP_STAMP";

        /// <summary>
        /// スタンプモードキー
        /// </summary>
        public const string STAMPS = "Annotation_STAMPS";

        /// <summary>
        /// 日付スタンプモードキー
        /// </summary>
        public const string DATE_STAMPS = "Annotation_DATE_STAMPS";

        /// <summary>
        /// スタンプ一覧モードキー
        /// </summary>
        public const string STAMP_LIST = "Annotation_STAMP_LIST";

        /// <summary>
        /// 大きな付箋モードキー
        /// </summary>
        public const string STICKY_NOTE_LARGE = "Annotation_STICKY_NOTE_LARGE";

        /// <summary>
        /// 中くらいの付箋モードキー
        /// </summary>
        public const string STICKY_NOTE_MEDIUM = "Annotation_STICKY_NOTE_MEDIUM";

        /// <summary>
        /// 付箋モードグループキー
        /// </summary>
        public const string GROUP_STICKY_NOTE = "Annotation_GROUP_STICKY_NOTE";

        /// <summary>
        /// テキスト編集モードグループキー
        /// </summary>
        public const string GROUP_TEXT = "Annotation_GROUP_TEXT";

        /// <summary>
        /// 検索モードキー
        /// </summary>
        public const string SEARCH = "Annotation_SEARCH";

        /// <summary>
        /// テキスト編集・ハイライト
        /// </summary>
        public const string TEXT_HIGH_LIGHT = "Annotation_TEXT_HIGH_LIGHT";

        /// <summary>
        /// テキスト編集・下線
        /// </summary>
        public const string TEXT_UNDERLINE = "Annotation_TEXT_UNDERLINE";

        /// <summary>
        /// テキスト編集・取消線
        /// </summary>
        public const string TEXT_STRIKETHROUGH = "Annotation_TEXT_STRIKETHROUGH";

        /// <summary>
        /// テキスト編集・テキスト付箋
        /// </summary>
        public const string TEXT_NOTE = "Annotation_TEXT_NOTE";

        /// <summary>
        /// 電子署名グループキー
        /// </summary>
        public const string GROUP_DIGITAL_STAMPS = "Annotation_GROUP_DIGITAL_STAMPS";

        /// <summary>
        /// 電子署名スタンプキー
        /// </summary>
        public const string DIGITAL_STAMPS_STAMP = "Annotation_DIGITAL_STAMPS_STAMP";

        /// <summary>
        /// 電子署名状態表示キー
        /// </summary>
        public const string SHOW_SIGNATURE_STATUS = "Annotation_SHOW_SIGNATURE_STATUS";
        
        /// <summary>
        /// 電子署名検証メニューボタンキー
        /// </summary>
        public const string DIGITAL_STAMPS_VERIFY_MENUBUTTON = "Annotation_VERIFY_MENUBUTTON";

        /// <summary>
        /// 電子署名検証キー
        /// </summary>
        public const string DIGITAL_STAMPS_VERIFY = "Annotation_DIGITAL_STAMPS_VERIFY";

        /// <summary>
        /// 電子署名全検証キー
        /// </summary>
        public const string DIGITAL_STAMPS_VERIFY_ALL = "Annotation_DIGITAL_STAMPS_VERIFY_ALL";

        /// <summary>
        /// 選択オブジェクト部編集モードグループキー
        /// </summary>
        public const string EDIT_ORDER = "Annotation_EDIT_ORDER";

        /// <summary>
        /// 選択オブジェクト部編集モード最前面へ移動キー
        /// </summary>
        public const string BRING_TO_FRONT = "Annotation_BRING_TO_FRONT";

        /// <summary>
        /// 選択オブジェクト部編集モード最背面へ移動キー
        /// </summary>
        public const string SEND_TO_BACK = "Annotation_SEND_TO_BACK";

        /// <summary>
        /// 選択オブジェクト部編集モード一つ前面へ移動キー
        /// </summary>
        public const string BRING_FORWARD = "Annotation_BRING_FORWARD";

        /// <summary>
        /// 選択オブジェクト部編集モード一つ背面へ移動キー
        /// </summary>
        public const string SEND_BACKWARD = "Annotation_SEND_BACKWARD";

        /// <summary>
        /// 選択オブジェクト部編集モード再配置モードグループキー
        /// </summary>
        public const string EDIT_GROUP_MENU = "Annotation_EDIT_GROUP_MENU";

        /// <summary>
        /// 選択オブジェクト部編集モード再配置グループキー
        /// </summary>
        public const string EDIT_GROUP = "Annotation_EDIT_GROUP";

        /// <summary>
        /// 選択オブジェクト部編集モード再配置グループ解除キー
        /// </summary>
        public const string EDIT_UNGROUP = "Annotation_EDIT_UNGROUP";

        /// <summary>
        /// 選択オブジェクト部編集モードグループキー
        /// </summary>
        public const string GROUP_EDIT = "Annotation_GROUP_EDIT";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モードグループキー
        /// </summary>
        public const string EDIT_ALIGNMENT = "Annotation_EDIT_ALIGNMENT";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モード左揃えキー
        /// </summary>
        public const string EDIT_ALIGNMENT_LEFT = "Annotation_EDIT_ALIGNMENT_LEFT";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モード中央揃えキー
        /// </summary>
        public const string EDIT_ALIGNMENT_HORIZONTALCENTER = "Annotation_EDIT_ALIGNMENT_HORIZONTALCENTER";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モード右揃えキー
        /// </summary>
        public const string EDIT_ALIGNMENT_RIGHT = "Annotation_EDIT_ALIGNMENT_RIGHT";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モード上揃え
        /// </summary>
        public const string EDIT_ALIGNMENT_TOP = "Annotation_EDIT_ALIGNMENT_TOP";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モード上下中央揃え
        /// </summary>
        public const string EDIT_ALIGNMENT_VERTICALCENTER = "Annotation_EDIT_ALIGNMENT_VERTICALCENTER";

        /// <summary>
        /// 選択オブジェクト部編集モード整列モード下揃え
        /// </summary>
        public const string EDIT_ALIGNMENT_BOTTOM = "Annotation_EDIT_ALIGNMENT_BOTTOM";

        /// <summary>
        /// 表示グループ・サムネイル一覧
        /// </summary>
        public const string DISPLAY_NAVIGATION_PANE = "Annotation_DISPLAY_NAVIGATION_PANE";

        /// <summary>
        /// 表示グループ・プロパティー一覧
        /// </summary>
        public const string DISPLAY_PROPERTY_PANE = "Annotation_DISPLAY_PROPERTY_PANE";

        /// <summary>
        /// 表示グループ
        /// </summary>
        public const string GROUP_DISPLAY_PANES = "Annotation_GROUP_DISPLAY_PANES";

        /// <summary>
        /// 文書一覧コメント表示
        /// </summary>
        public const string SHOW_POPUP = "Annotation_SHOW_POPUP";

        /// <summary>
        /// 文書一覧ユーザー名変更
        /// </summary>
        public const string EDIT_AUTHOR_NAME = "Annotation_EDIT_AUTHOR_NAME";


        /// <summary>
        /// 次のページ以降に貼り付ける。
        /// </summary>
        public const string PASTE_TO_SUBSEQUENT_PAGES = "Annotation_PASTE_TO_SUBSEQUENT_PAGES";

        /// <summary>
        /// 貼り付けを選択。
        /// </summary>
        public const string PASTE_SELECT = "Annotation_PASTE_SELECT";


        /// <summary>
        /// フォントの種類
        /// </summary>
        public const string FONT_TYPE = "Annotation_FONT_TYPE";

        /// <summary>
        /// フォントのサイズ
        /// </summary>
        public const string FONT_SIZE = "Annotation_FONT_SIZE";

        /// <summary>
        /// フォントのボールド
        /// </summary>
        public const string FONT_BOLD = "Annotation_FONT_BOLD";

        /// <summary>
        /// フォントのイタリック
        /// </summary>
        public const string FONT_ITALIC = "Annotation_FONT_ITALIC";

        /// <summary>
        /// フォントのアンダーライン
        /// </summary>
        public const string FONT_UNDERLINE = "Annotation_FONT_UNDERLINE";

        /// <summary>
        /// フォントのストライクライン
        /// </summary>
        public const string FONT_STRIKETHROUGH = "Annotation_FONT_STRIKETHROUGH";

        /// <summary>
        /// フォントの色
        /// </summary>
        public const string FONT_COLOR = "Annotation_FONT_COLOR";

        /// <summary>
        /// 線の種類
        /// </summary>
        public const string LINE_TYPE = "Annotation_LINE_TYPE";

        /// <summary>
        /// 線の色
        /// </summary>
        public const string LINE_COLOR = "Annotation_LINE_COLOR";

        /// <summary>
        /// 線の太さ
        /// </summary>
        public const string LINE_THICKNESS = "Annotation_LINE_THICKNESS";

        /// <summary>
        /// 始点の種類
        /// </summary>
        public const string LINE_START_TYPE = "Annotation_LINE_START_TYPE";

        /// <summary>
        /// 終点の種類
        /// </summary>
        public const string LINE_END_TYPE = "Annotation_LINE_END_TYPE";

        /// <summary>
        /// 図形の塗りつぶし色
        /// </summary>
        public const string SHAPE_FILL_COLOR = "Annotation_SHAPE_FILL_COLOR";

        /// <summary>
        /// テキスト配置左
        /// </summary>
        public const string TEXTALIGNMENT_LEFT = "Annotation_TEXTALIGNMENT_LEFT";

        /// <summary>
        /// テキスト配置中央
        /// </summary>
        public const string TEXTALIGNMENT_CENTER = "Annotation_TEXTALIGNMENT_CENTER";

        /// <summary>
        /// テキスト配置右
        /// </summary>
        public const string TEXTALIGNMENT_RIGHT = "Annotation_TEXTALIGNMENT_RIGHT";

        /// <summary>
        /// テキスト配置両端揃え
        /// </summary>
        public const string TEXTALIGNMENT_JUSTIFY = "Annotation_TEXTALIGNMENT_JUSTIFY";

        /// <summary>
        /// ハイライトの色
        /// </summary>
        public const string HIGH_LIGHT_COLOR = "Annotation_HIGH_LIGHT_COLOR";

        /// <summary>
        /// 描画オブジェクトの不透明度
        /// </summary>
        public const string TRANSPARENCY = "Annotation_TRANSPARENCY";

        /// <summary>
        /// スタンプの属性編集
        /// </summary>
        public const string STAMP_EDIT = "Annotation_STAMP_EDIT";

        /// <summary>
        /// 日付スタンプの属性編集
        /// </summary>
        public const string DATETIME_EDIT = "Annotation_DATETIME_EDIT";

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        public const string RESET_OBJECT = "Annotation_RESET_OBJECT";


        /// <summary>
        /// 電子署名モードグループキー
        /// </summary>
        public const string GROUP_SIGNATURE = "Signature_GROUP_SIGNATURE";

        /// <summary>
        /// 電子署名ギャラリーキー
        /// </summary>
        public const string GALLERY_SIGNATURE = "Signature_GALLERY_SIGNATURE";

        /// <summary>
        /// 電子署名スタンプ管理キー
        /// </summary>
        public const string MANAGE_SIGNATURE = "Signature_MANAGE_SIGNATURE";

        /// <summary>
        /// 電子署名証明証作成キー
        /// </summary>
        public const string CREATE_CERTIFICATE = "Signature_CREATE_CERTIFICATE";

        /// <summary>
        /// 電子署名証明証削除キー
        /// </summary>
        public const string DELETE_CERTIFICATE = "Signature_DELETE_CERTIFICATE";

        /// <summary>
        /// 電子署名閉じるキー
        /// </summary>
        public const string SIGNATURE_CLOSE = "Signature_SIGNATURE_CLOSE";

        /// <summary>
        /// 電子署名スタンプ管理グループキー
        /// </summary>
        public const string GROUP_SIGNATURE_CLOSE = "Signature_GROUP_SIGNATURE_CLOSE";


        #endregion


        /// <summary>
        /// Integrateの画像ファイルのリソースパス
        /// </summary>
        public const string INTEGRATE_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";

        /// <summary>
        /// Annotationの画像ファイルのリソースパス
        /// </summary>
        public const string ANNOTATION_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/";


        // チェックボックスは共通ライブラリにあるので参照だけ
        internal const string CHECKBOX_IMAGE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png";
        /// <summary>
        /// Large-size counterpart of CHECKBOX_IMAGE_S. Both are full pack URIs into a separate
        /// style assembly, not values built from ANNOTATION_RESOURCE_PATH or
        /// INTEGRATE_RESOURCE_PATH, so changing either base path leaves them untouched. In the list
        /// built below, the small variant is the icon for the SHOW_SIGNATURE_STATUS entry.
        /// RIBBONICON_SHOW_SIGNATURE_STATUS_S spells out the same URI text again, so moving the
        /// checkbox image means editing both constants. These two are internal, while the other
        /// icon constants here are public.
        /// </summary>
        internal const string CHECKBOX_IMAGE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-l.png";


        // Rignonアイコンのリソースキー

        // Group_お気に入り
        /// <summary>
        /// お気に入りギャラリー S
        /// </summary>
        public const string RIBBONICON_FAVORITE_GALLERY_S = ANNOTATION_RESOURCE_PATH + "favorite_gallery-s.png";

        /// <summary>
        /// お気に入り追加ボックス S
        /// </summary>
        public const string RIBBONICON_ADD_FAVORITE_S = ANNOTATION_RESOURCE_PATH + "favorite_add-s.png";

        /// <summary>
        /// お気に入りグループ S
        /// </summary>
        public const string RIBBONICON_GROUP_FAVORITE_S = ANNOTATION_RESOURCE_PATH + "favorite_gallery-s.png";

        /// <summary>
        /// お気に入りギャラリー L
        /// </summary>
        public const string RIBBONICON_FAVORITE_GALLERY_L = ANNOTATION_RESOURCE_PATH + "favorite_gallery-l.png";

        /// <summary>
        /// お気に入り追加ボックス L
        /// </summary>
        public const string RIBBONICON_ADD_FAVORITE_L = ANNOTATION_RESOURCE_PATH + "favorite_add-l.png";

        /// <summary>
        /// お気に入りグループ L
        /// </summary>
        public const string RIBBONICON_GROUP_FAVORITE_L = ANNOTATION_RESOURCE_PATH + "favorite_gallery-l.png";

        /// <summary>
        /// お気に入りエクスポート S
        /// </summary>
        public const string RIBBONICON_EXPORT_FAVORITE_S = ANNOTATION_RESOURCE_PATH + "favorite_export-s.png";

        /// <summary>
        /// お気に入りエクスポート L
        /// </summary>
        public const string RIBBONICON_EXPORT_FAVORITE_L = ANNOTATION_RESOURCE_PATH + "favorite_export-l.png";


        // Group_モード

        /// <summary>
        /// 挿入モードチェック用の値。貼り付け専用モードを使わないようにしたので今後使わない。
        /// </summary>
        public const string RIBBONICON_FREE_INSERT = ANNOTATION_RESOURCE_PATH + "favorite_free_insert.png";


        /// <summary>
        /// オブジェクト編集モード S
        /// </summary>
        public const string RIBBONICON_MODE_OBJECT_SELECT_S = ANNOTATION_RESOURCE_PATH + "mode_object_select-s.png";

        /// <summary>
        /// テキスト編集モード S
        /// </summary>
        public const string RIBBONICON_MODE_TEXT_SELECT_S = ANNOTATION_RESOURCE_PATH + "mode_text_select-s.png";

        /// <summary>
        /// 手での操作モード S
        /// </summary>
        public const string RIBBONICON_GRABMODE_S = ANNOTATION_RESOURCE_PATH + "mode_grabmode-s.png";

        /// <summary>
        /// エリア選択モード S
        /// </summary>
        public const string RIBBONICON_MODE_AREA_SELECT_S = ANNOTATION_RESOURCE_PATH + "mode_area_select-s.png";

        /// <summary>
        /// 多角形選択モード S
        /// </summary>
        public const string RIBBONICON_MODE_POLYGON_SELECT_S = ANNOTATION_RESOURCE_PATH + "mode_polygon_select-s.png";

        /// <summary>
        /// 連続挿入モード S
        /// </summary>
        public const string RIBBONICON_MODE_KEEP_INSERT_S = ANNOTATION_RESOURCE_PATH + "mode_keep_insert-s.png";

        /// <summary>
        /// モードグループ S
        /// </summary>
        public const string RIBBONICON_GROUP_MODE_S = ANNOTATION_RESOURCE_PATH + "mode_object_select-s.png";


        /// <summary>
        /// オブジェクト編集モード L
        /// </summary>
        public const string RIBBONICON_MODE_OBJECT_SELECT_L = ANNOTATION_RESOURCE_PATH + "mode_object_select-l.png";

        /// <summary>
        /// テキスト編集モード L
        /// </summary>
        public const string RIBBONICON_MODE_TEXT_SELECT_L = ANNOTATION_RESOURCE_PATH + "mode_text_select-l.png";

        /// <summary>
        /// 手での操作モード L
        /// </summary>
        public const string RIBBONICON_GRABMODE_L = ANNOTATION_RESOURCE_PATH + "mode_grabmode-l.png";

        /// <summary>
        /// エリア選択モード L
        /// </summary>
        public const string RIBBONICON_MODE_AREA_SELECT_L = ANNOTATION_RESOURCE_PATH + "mode_area_select-l.png";

        /// <summary>
        /// 多角形選択モード L
        /// </summary>
        public const string RIBBONICON_MODE_POLYGON_SELECT_L = ANNOTATION_RESOURCE_PATH + "mode_polygon_select-l.png";

        /// <summary>
        /// 連続挿入モード L
        /// </summary>
        public const string RIBBONICON_MODE_KEEP_INSERT_L = ANNOTATION_RESOURCE_PATH + "mode_keep_insert-l.png";

        /// <summary>
        /// モードグループ L
        /// </summary>
        public const string RIBBONICON_GROUP_MODE_L = ANNOTATION_RESOURCE_PATH + "mode_object_select-l.png";


        // Group_注釈
        /// <summary>
        /// 注釈ギャラリー S
        /// </summary>
        public const string RIBBONICON_GALLERY_OBJECT_S = ANNOTATION_RESOURCE_PATH + "object_gallery-s.png";

        /// <summary>
        /// テキスト挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_TEXT_S = ANNOTATION_RESOURCE_PATH + "object_text-s.png";

        /// <summary>
        /// テキストボックス挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_TEXTBOX_S = ANNOTATION_RESOURCE_PATH + "object_textbox-s.png";

        /// <summary>
        /// テキストメモ挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_TEXTMEMO_S = ANNOTATION_RESOURCE_PATH + "object_textmemo-s.png";

        /// <summary>
        /// 直線挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_LINE_S = ANNOTATION_RESOURCE_PATH + "object_line-s.png";

        /// <summary>
        /// 四角挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_RECT_S = ANNOTATION_RESOURCE_PATH + "object_rect-s.png";

        /// <summary>
        /// 楕円挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_ELLIPSE_S = ANNOTATION_RESOURCE_PATH + "object_ellipse-s.png";

        /// <summary>
        /// 多角形挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_POLYGON_S = ANNOTATION_RESOURCE_PATH + "object_polygon-s.png";

        /// <summary>
        /// 折れ線挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_CONNECTEDLINES_S = ANNOTATION_RESOURCE_PATH + "object_connectedlines-s.png";

        /// <summary>
        /// フリー線挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_FREELINE_S = ANNOTATION_RESOURCE_PATH + "object_freeline-s.png";
        
        /// <summary>
        /// マーカー挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_HIGHLIGHTER_S = ANNOTATION_RESOURCE_PATH + "object_highlighter-s.png";

        /// <summary>
        /// 型抜き（四角）挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_MASK_RECT_S = ANNOTATION_RESOURCE_PATH + "object_mask_rect-s.png";

        /// <summary>
        /// 型抜き（楕円）挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_MASK_ELLIPSE_S = ANNOTATION_RESOURCE_PATH + "object_mask_ellipse-s.png";

        /// <summary>
        /// 画像挿入ボックス S
        /// </summary>
        public const string RIBBONICON_OBJECT_IMAGE_S = ANNOTATION_RESOURCE_PATH + "object_image-s.png";

        /// <summary>
        /// 注釈グループ S
        /// </summary>
        public const string RIBBONICON_GROUP_OBJECT_S = ANNOTATION_RESOURCE_PATH + "object_gallery-s.png";

        /// <summary>
        /// 注釈ギャラリー L
        /// </summary>
        public const string RIBBONICON_GALLERY_OBJECT_L = ANNOTATION_RESOURCE_PATH + "object_gallery-l.png";

        /// <summary>
        /// テキスト挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_TEXT_L = ANNOTATION_RESOURCE_PATH + "object_text-l.png";

        /// <summary>
        /// テキストボックス挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_TEXTBOX_L = ANNOTATION_RESOURCE_PATH + "object_textbox-l.png";

        /// <summary>
        /// テキストメモ挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_TEXTMEMO_L = ANNOTATION_RESOURCE_PATH + "object_textmemo-l.png";

        /// <summary>
        /// 直線挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_LINE_L = ANNOTATION_RESOURCE_PATH + "object_line-l.png";

        /// <summary>
        /// 四角挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_RECT_L = ANNOTATION_RESOURCE_PATH + "object_rect-l.png";

        /// <summary>
        /// 楕円挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_ELLIPSE_L = ANNOTATION_RESOURCE_PATH + "object_ellipse-l.png";

        /// <summary>
        /// 多角形挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_POLYGON_L = ANNOTATION_RESOURCE_PATH + "object_polygon-l.png";

        /// <summary>
        /// 折れ線挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_CONNECTEDLINES_L = ANNOTATION_RESOURCE_PATH + "object_connectedlines-l.png";
        
        /// <summary>
        /// フリー線挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_FREELINE_L = ANNOTATION_RESOURCE_PATH + "object_freeline-l.png";

        /// <summary>
        /// マーカー挿入ボックス L
        /// </summary>
        public const string RIBBONICON_OBJECT_HIGHLIGHTER_L = ANNOTATION_RESOURCE_PATH + "object_highlighter-l.png";

        /// <summary>
        /// 型抜き（四角）挿入ボックスL
        /// </summary>
        public const string RIBBONICON_OBJECT_MASK_RECT_L = ANNOTATION_RESOURCE_PATH + "object_mask_rect-l.png";

        /// <summary>
        /// 型抜き（楕円）挿入ボックスL
        /// </summary>
        public const string RIBBONICON_OBJECT_MASK_ELLIPSE_L = ANNOTATION_RESOURCE_PATH + "object_mask_ellipse-l.png";

        /// <summary>
        /// 画像挿入ボックスL
        /// </summary>
        public const string RIBBONICON_OBJECT_IMAGE_L = ANNOTATION_RESOURCE_PATH + "object_image-l.png";

        /// <summary>
        /// 注釈グループ L
        /// </summary>
        public const string RIBBONICON_GROUP_OBJECT_L = ANNOTATION_RESOURCE_PATH + "object_gallery-l.png";

        // Group_スタンプ
        /// <summary>
        /// スタンプモード S
        /// </summary>
        public const string RIBBONICON_STAMP_COMMON_S = ANNOTATION_RESOURCE_PATH + "stamp_common-s.png";

        /// <summary>
        /// 日付スタンプモード S
        /// </summary>
        public const string RIBBONICON_STAMP_DATE_S = ANNOTATION_RESOURCE_PATH + "stamp_date-s.png";

        /// <summary>
        /// スタンプ一覧モード S
        /// </summary>
        public const string RIBBONICON_MANAGE_STAMP_S = ANNOTATION_RESOURCE_PATH + "manage_stamp-s.png";

        /// <summary>
        /// スタンプグループ S
        /// </summary>
        public const string RIBBONICON_GROUP_STAMP_S = ANNOTATION_RESOURCE_PATH + "stamp_common-s.png";


        /// <summary>
        /// スタンプモード L
        /// </summary>
        public const string RIBBONICON_STAMP_COMMON_L = ANNOTATION_RESOURCE_PATH + "stamp_common-l.png";

        /// <summary>
        /// 日付スタンプモード L
        /// </summary>
        public const string RIBBONICON_STAMP_DATE_L = ANNOTATION_RESOURCE_PATH + "stamp_date-l.png";

        /// <summary>
        /// スタンプ一覧モード L
        /// </summary>
        public const string RIBBONICON_MANAGE_STAMP_L = ANNOTATION_RESOURCE_PATH + "manage_stamp-l.png";

        /// <summary>
        /// スタンプグループ L
        /// </summary>
        public const string RIBBONICON_GROUP_STAMP_L = ANNOTATION_RESOURCE_PATH + "stamp_common-l.png";


        // Group_テキスト
        /// <summary>
        /// 検索モード S
        /// </summary>
        public const string RIBBONICON_DO_SEARCH_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-s.png";

        /// <summary>
        /// テキスト編集の注釈グループ S
        /// </summary>
        public const string RIBBONICON_TEXT_HIGHLIGHT_S = ANNOTATION_RESOURCE_PATH + "text_highlight-s.png";

        /// <summary>
        /// テキスト編集の注釈グループ S
        /// </summary>
        public const string RIBBONICON_TEXT_UNDERLINE_S = ANNOTATION_RESOURCE_PATH + "text_underline-s.png";

        /// <summary>
        /// テキスト編集の注釈グループ S
        /// </summary>
        public const string RIBBONICON_TEXT_STRIKETHROUGH_S = ANNOTATION_RESOURCE_PATH + "text_strikethrough-s.png";

        /// <summary>
        /// テキスト編集の注釈グループ S
        /// </summary>
        public const string RIBBONICON_TEXT_TEXTNOTE_S = ANNOTATION_RESOURCE_PATH + "text_textnote-s.png";

        /// <summary>
        /// テキストグループ S
        /// </summary>
        public const string RIBBONICON_GROUP_TEXT_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-s.png";


        /// <summary>
        /// 検索モード L
        /// </summary>
        public const string RIBBONICON_DO_SEARCH_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-l.png";

        /// <summary>
        /// テキスト編集の注釈グループ L
        /// </summary>
        public const string RIBBONICON_TEXT_HIGHLIGHT_L = ANNOTATION_RESOURCE_PATH + "text_highlight-l.png";

        /// <summary>
        /// テキスト編集の注釈グループ L
        /// </summary>
        public const string RIBBONICON_TEXT_UNDERLINE_L = ANNOTATION_RESOURCE_PATH + "text_underline-l.png";

        /// <summary>
        /// テキスト編集の注釈グループ L
        /// </summary>
        public const string RIBBONICON_TEXT_STRIKETHROUGH_L = ANNOTATION_RESOURCE_PATH + "text_strikethrough-l.png";

        /// <summary>
        /// テキスト編集の注釈グループ L
        /// </summary>
        public const string RIBBONICON_TEXT_TEXTNOTE_L = ANNOTATION_RESOURCE_PATH + "text_textnote-l.png";

        /// <summary>
        /// テキストグループ L
        /// </summary>
        public const string RIBBONICON_GROUP_TEXT_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/text_do_search-l.png";


        // Group_電子署名
        /// <summary>
        /// 電子署名モード S
        /// </summary>
        public const string RIBBONICON_DIGITALSIGNATURE_MODE_S = ANNOTATION_RESOURCE_PATH + "digitalsignature-s.png";

        /// <summary>
        /// 電子署名状態表示 S
        /// </summary>
        public const string RIBBONICON_SHOW_SIGNATURE_STATUS_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/function_checkbox-s.png";

        /// <summary>
        /// 電子署名検証モード S
        /// </summary>
        public const string RIBBONICON_SIGNATURE_VERIFY_S = ANNOTATION_RESOURCE_PATH + "signature_verify-s.png";

        /// <summary>
        /// 電子署名全検証モード S
        /// </summary>
        public const string RIBBONICON_SIGNATURE_VERIFY_ALL_S = ANNOTATION_RESOURCE_PATH + "signature_verify_all-s.png";
        
        /// <summary>
        /// 電子署名グループ S
        /// </summary>
        public const string RIBBONICON_GROUP_DIGITAL_STAMPS_S = ANNOTATION_RESOURCE_PATH + "digitalsignature-s.png";

        /// <summary>
        /// 電子署名モード L
        /// </summary>
        public const string RIBBONICON_DIGITALSIGNATURE_MODE_L = ANNOTATION_RESOURCE_PATH + "digitalsignature-l.png";

        /// <summary>
        /// 電子署名検証モード L
        /// </summary>
        public const string RIBBONICON_SIGNATURE_VERIFY_L = ANNOTATION_RESOURCE_PATH + "signature_verify-l.png";

        /// <summary>
        /// 電子署名全検証モード L
        /// </summary>
        public const string RIBBONICON_SIGNATURE_VERIFY_ALL_L = ANNOTATION_RESOURCE_PATH + "signature_verify_all-l.png";
        /// <summary>
        /// 電子署名グループ L
        /// </summary>
        public const string RIBBONICON_GROUP_DIGITAL_STAMPS_L = ANNOTATION_RESOURCE_PATH + "digitalsignature-l.png";

        // Group_選択オブジェクト部編集
        /// <summary>
        /// 選択オブジェクト部編集モード最前面へ移動 S
        /// </summary>
        public const string RIBBONICON_ORDER_FRONT_S = INTEGRATE_RESOURCE_PATH + "order_front-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード最背面へ移動 S
        /// </summary>
        public const string RIBBONICON_ORDER_BACK_S = INTEGRATE_RESOURCE_PATH + "order_back-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード一つ前面へ移動 S
        /// </summary>
        public const string RIBBONICON_ORDER_FORWARD_S = INTEGRATE_RESOURCE_PATH + "order_forward-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード一つ背面へ移動 S
        /// </summary>
        public const string RIBBONICON_ORDER_BACKWARD_S = INTEGRATE_RESOURCE_PATH + "order_backward-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モードグループ化 S
        /// </summary>
        public const string RIBBONICON_GROUP_S = INTEGRATE_RESOURCE_PATH + "group_group-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モードグループ解除 S
        /// </summary>
        public const string RIBBONICON_UNGROUP_S = INTEGRATE_RESOURCE_PATH + "group_ungroup-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード左揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_LEFT_S = INTEGRATE_RESOURCE_PATH + "align_left-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード中央揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_HORIZONTALCENTER_S = INTEGRATE_RESOURCE_PATH + "align_horizontal_center-s.png";


        /// <summary>
        /// 選択オブジェクト部編集モード両端揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_FULL_JUSTIFY_S = INTEGRATE_RESOURCE_PATH + "align_full_justify-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード右揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_RIGHT_S = INTEGRATE_RESOURCE_PATH + "align_right-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード上揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_TOP_S = INTEGRATE_RESOURCE_PATH + "align_top-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード上下中央揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_VERTICALCENTER_S = INTEGRATE_RESOURCE_PATH + "align_vertical_center-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モード下揃え S
        /// </summary>
        public const string RIBBONICON_ALIGN_BOTTOM_S = INTEGRATE_RESOURCE_PATH + "align_bottom-s.png";

        /// <summary>
        /// 選択オブジェクト部編集モードグループ S
        /// </summary>
        public const string RIBBONICON_GROUP_EDIT_S = INTEGRATE_RESOURCE_PATH + "order_front-s.png";


        /// <summary>
        /// 選択オブジェクト部編集モード最前面へ移動 L
        /// </summary>
        public const string RIBBONICON_ORDER_FRONT_L = INTEGRATE_RESOURCE_PATH + "order_front-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード最背面へ移動 L
        /// </summary>
        public const string RIBBONICON_ORDER_BACK_L = INTEGRATE_RESOURCE_PATH + "order_back-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード一つ前面へ移動 L
        /// </summary>
        public const string RIBBONICON_ORDER_FORWARD_L = INTEGRATE_RESOURCE_PATH + "order_forward-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード一つ背面へ移動 L
        /// </summary>
        public const string RIBBONICON_ORDER_BACKWARD_L = INTEGRATE_RESOURCE_PATH + "order_backward-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モードグループ化 L
        /// </summary>
        public const string RIBBONICON_GROUP_L = INTEGRATE_RESOURCE_PATH + "group_group-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モードグループ解除 L
        /// </summary>
        public const string RIBBONICON_UNGROUP_L = INTEGRATE_RESOURCE_PATH + "group_ungroup-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード左揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_LEFT_L = INTEGRATE_RESOURCE_PATH + "align_left-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード中央揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_HORIZONTALCENTER_L = INTEGRATE_RESOURCE_PATH + "align_horizontal_center-l.png";


        /// <summary>
        /// 選択オブジェクト部編集モード両端揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_FULL_JUSTIFY_L = INTEGRATE_RESOURCE_PATH + "align_full_justify-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード右揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_RIGHT_L = INTEGRATE_RESOURCE_PATH + "align_right-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード上揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_TOP_L = INTEGRATE_RESOURCE_PATH + "align_top-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード上下中央揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_VERTICALCENTER_L = INTEGRATE_RESOURCE_PATH + "align_vertical_center-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モード下揃え L
        /// </summary>
        public const string RIBBONICON_ALIGN_BOTTOM_L = INTEGRATE_RESOURCE_PATH + "align_bottom-l.png";

        /// <summary>
        /// 選択オブジェクト部編集モードグループ L
        /// </summary>
        public const string RIBBONICON_GROUP_EDIT_L = INTEGRATE_RESOURCE_PATH + "order_front-l.png";

        // Group_パネル
        // サムネイル一覧
        /// <summary>
        /// 一覧モードのナビゲーションペイン S
        /// </summary>
        public const string RIBBONICON_DISPLAY_LEFT_PANE_S = INTEGRATE_RESOURCE_PATH + "display_navi_pane-s.png";

        // 右側のプロパティー一覧
        /// <summary>
        /// 一覧モードの設定ペイン S
        /// </summary>
        public const string RIBBONICON_DISPLAY_RIGHT_PANE_S = INTEGRATE_RESOURCE_PATH + "display_settings_pane-s.png";

        // 表示
        /// <summary>
        /// 一覧モードのナビゲーションペイングループ S
        /// </summary>
        public const string RIBBONICON_GROUP_DISPLAY_PANES_S = INTEGRATE_RESOURCE_PATH + "display_navi_pane-s.png";

        // サムネイル一覧
        /// <summary>
        /// 一覧モードのナビゲーションペイン L
        /// </summary>
        public const string RIBBONICON_DISPLAY_LEFT_PANE_L = INTEGRATE_RESOURCE_PATH + "display_navi_pane-l.png";

        // 右側のプロパティー一覧
        /// <summary>
        /// 一覧モードの設定ペイン L
        /// </summary>
        public const string RIBBONICON_DISPLAY_RIGHT_PANE_L = INTEGRATE_RESOURCE_PATH + "display_settings_pane-l.png";

        // 表示
        /// <summary>
        /// 一覧モードのナビゲーションペイングループ L
        /// </summary>
        public const string RIBBONICON_GROUP_DISPLAY_PANES_L = INTEGRATE_RESOURCE_PATH + "display_navi_pane-l.png";

        // Group_電子署名
        /// <summary>
        /// 電子署名ギャラリー S
        /// </summary>
        public const string RIBBONICON_SIGNATURE_GALLERY_S = ANNOTATION_RESOURCE_PATH + "digitalstamp_gallery-s.png";

        /// <summary>
        /// 電子署名グループ S
        /// </summary>
        public const string RIBBONICON_GROUP_SIGNATURE_S = ANNOTATION_RESOURCE_PATH + "digitalstamp_gallery-s.png";
        /// <summary>
        /// 登録した電子署名管理 S
        /// </summary>
        public const string RIBBONICON_MANAGE_SIGNATURE_S = ANNOTATION_RESOURCE_PATH + "manage_seal-s.png";

        /// <summary>
        /// 電子署名証明証作成 S
        /// </summary>
        public const string RIBBONICON_CREATE_CERTIFICATE_S = ANNOTATION_RESOURCE_PATH + "create_selfsign-s.png";

        /// <summary>
        /// 電子署名証明証削除 S
        /// </summary>
        public const string RIBBONICON_DELETE_CERTIFICATE_S = ANNOTATION_RESOURCE_PATH + "delete_selfsign-s.png";

        /// <summary>
        /// 電子署名ギャラリー L
        /// </summary>
        public const string RIBBONICON_SIGNATURE_GALLERY_L = ANNOTATION_RESOURCE_PATH + "digitalstamp_gallery-l.png";

        /// <summary>
        /// 電子署名グループ L
        /// </summary>
        public const string RIBBONICON_GROUP_SIGNATURE_L = ANNOTATION_RESOURCE_PATH + "digitalstamp_gallery-l.png";

        /// <summary>
        /// 登録した電子署名管理 L
        /// </summary>
        public const string RIBBONICON_MANAGE_SIGNATURE_L = ANNOTATION_RESOURCE_PATH + "manage_seal-l.png";

        /// <summary>
        /// 電子署名閉じる S
        /// </summary>
        public const string RIBBONICON_SIGNATURE_CLOSE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";

        /// <summary>
        /// 電子署名管理グループ S
        /// </summary>
        public const string RIBBONICON_GROUP_SIGNATURE_CLOSE_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";

        /// <summary>
        /// 電子署名閉じる L
        /// </summary>
        public const string RIBBONICON_SIGNATURE_CLOSE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";

        /// <summary>
        /// 電子署名管理グループ L
        /// </summary>
        public const string RIBBONICON_GROUP_SIGNATURE_CLOSE_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";
        

        /// <summary>
        /// コメントを表示
        /// </summary>
        public const string RIBBONICON_DISPLAY_TEXTNOTE_S = ANNOTATION_RESOURCE_PATH + "display_textnote-s.png";

        /// <summary>
        /// ユーザー名変更
        /// </summary>
        public const string RIBBONICON_USER_NAME_SETTINGS_S = ANNOTATION_RESOURCE_PATH + "user_name_settings-s.png";

        /// <summary>
        /// 次のページ以降に貼り付ける。
        /// </summary>
        public const string RIBBONICON_PASTE_TO_SUBSEQUENT_PAGES_S = ANNOTATION_RESOURCE_PATH + "duplicate_nextpages-s.png";

        /// <summary>
        /// 貼り付けを選択。
        /// </summary>
        public const string RIBBONICON_PASTE_SELECT_S = INTEGRATE_RESOURCE_PATH + "paste_select-s.png";

        // Group_バッファ
        /// <summary>
        /// 注釈の貼り付け S
        /// </summary>
        public const string RIBBONICON_PASTE_ANNOTATION_S = INTEGRATE_RESOURCE_PATH + "paste_anote-s.png";

        /// <summary>
        /// 画像の貼り付け S
        /// </summary>
        public const string RIBBONICON_PASTE_IMAGE_S = INTEGRATE_RESOURCE_PATH + "paste_image-s.png";

        /// <summary>
        /// テキストの貼り付け S
        /// </summary>
        public const string RIBBONICON_PASTE_TEXT_S = INTEGRATE_RESOURCE_PATH + "paste_text-s.png";

        /// <summary>
        /// コメントを表示
        /// </summary>
        public const string RIBBONICON_DISPLAY_TEXTNOTE_L = ANNOTATION_RESOURCE_PATH + "display_textnote-l.png";

        /// <summary>
        /// ユーザー名変更
        /// </summary>
        public const string RIBBONICON_USER_NAME_SETTINGS_L = ANNOTATION_RESOURCE_PATH + "user_name_settings-l.png";

        /// <summary>
        /// 次のページ以降に貼り付ける。
        /// </summary>
        public const string RIBBONICON_PASTE_TO_SUBSEQUENT_PAGES_L = ANNOTATION_RESOURCE_PATH + "duplicate_nextpages-l.png";

        /// <summary>
        /// 貼り付けを選択。
        /// </summary>
        public const string RIBBONICON_PASTE_SELECT_L = INTEGRATE_RESOURCE_PATH + "paste_select-l.png";


        // Group_スタイルセット
        // Group_フォント
        /// <summary>
        /// フォントの種類 S
        /// </summary>
        public const string RIBBONICON_FONT_TYPE_S = ANNOTATION_RESOURCE_PATH + "fontname-s.png";

        /// <summary>
        /// フォントのサイズ
        /// </summary>
        public const string RIBBONICON_FONT_SIZE_S = ANNOTATION_RESOURCE_PATH + "fontsize-s.png";

        /// <summary>
        /// フォントの色
        /// </summary>
        public const string RIBBONICON_FONT_COLOR_S = INTEGRATE_RESOURCE_PATH + "textstyle_font_color-s.png";


        /// <summary>
        /// フォントの種類 L
        /// </summary>
        public const string RIBBONICON_FONT_TYPE_L = ANNOTATION_RESOURCE_PATH + "fontname-l.png";

        /// <summary>
        /// フォントのサイズ
        /// </summary>
        public const string RIBBONICON_FONT_SIZE_L = ANNOTATION_RESOURCE_PATH + "fontsize-l.png";

        /// <summary>
        /// フォントの色
        /// </summary>
        public const string RIBBONICON_FONT_COLOR_L = INTEGRATE_RESOURCE_PATH + "textstyle_font_color-l.png";


        // Group_線の設定
        /// <summary>
        /// 線の種類 S
        /// </summary>
        public const string RIBBONICON_LINE_TYPE_S = ANNOTATION_RESOURCE_PATH + "linestyle_type-s.png";

        /// <summary>
        /// 線の太さ
        /// </summary>
        public const string RIBBONICON_LINE_THICKNESS_S = ANNOTATION_RESOURCE_PATH + "linestyle_thickness-s.png";

        /// <summary>
        /// 始点の種類
        /// </summary>
        public const string RIBBONICON_LINE_START_TYPE_S = ANNOTATION_RESOURCE_PATH + "linestyle_start_point-s.png";

        /// <summary>
        /// 終点の種類
        /// </summary>
        public const string RIBBONICON_LINE_END_TYPE_S = ANNOTATION_RESOURCE_PATH + "linestyle_end_point-s.png";

        /// <summary>
        /// 線の色
        /// </summary>
        public const string RIBBONICON_LINE_COLOR_S = INTEGRATE_RESOURCE_PATH + "linestyle_color-s.png";

        /// <summary>
        /// 図形の塗りつぶし色
        /// </summary>
        public const string RIBBONICON_SHAPE_FILL_COLOR_S = INTEGRATE_RESOURCE_PATH + "shapestyle_fill_color-s.png";


        /// <summary>
        /// 線の種類 L
        /// </summary>
        public const string RIBBONICON_LINE_TYPE_L = ANNOTATION_RESOURCE_PATH + "linestyle_type-l.png";

        /// <summary>
        /// 線の太さ
        /// </summary>
        public const string RIBBONICON_LINE_THICKNESS_L = ANNOTATION_RESOURCE_PATH + "linestyle_thickness-l.png";

        /// <summary>
        /// 始点の種類
        /// </summary>
        public const string RIBBONICON_LINE_START_TYPE_L = ANNOTATION_RESOURCE_PATH + "linestyle_start_point-l.png";

        /// <summary>
        /// 終点の種類
        /// </summary>
        public const string RIBBONICON_LINE_END_TYPE_L = ANNOTATION_RESOURCE_PATH + "linestyle_end_point-l.png";

        /// <summary>
        /// 線の色
        /// </summary>
        public const string RIBBONICON_LINE_COLOR_L = INTEGRATE_RESOURCE_PATH + "linestyle_color-l.png";

        /// <summary>
        /// 図形の塗りつぶし色
        /// </summary>
        public const string RIBBONICON_SHAPE_FILL_COLOR_L = INTEGRATE_RESOURCE_PATH + "shapestyle_fill_color-l.png";


        // Group_編集条件
        /// <summary>
        /// ハイライトの色
        /// </summary>
        public const string RIBBONICON_HIGHLIGHT_COLOR_S = ANNOTATION_RESOURCE_PATH + "highlightstyle_color-s.png";

        /// <summary>
        /// 描画オブジェクトの不透明度
        /// </summary>
        public const string RIBBONICON_TRANSPARENCY_S = ANNOTATION_RESOURCE_PATH + "transparency-s.png";

        /// <summary>
        /// スタンプの属性編集
        /// </summary>
        public const string RIBBONICON_STAMP_EDIT_S = ANNOTATION_RESOURCE_PATH + "stamp_edit-s.png";

        /// <summary>
        /// 日付スタンプの属性編集
        /// </summary>
        public const string RIBBONICON_DATETIME_EDIT_S = ANNOTATION_RESOURCE_PATH + "edit_day_time-s.png";

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        public const string RIBBONICON_RESET_OBJECT_S = ANNOTATION_RESOURCE_PATH + "reset_object-s.png";

        /// <summary>
        /// ハイライトの色
        /// </summary>
        public const string RIBBONICON_HIGHLIGHT_COLOR_L = ANNOTATION_RESOURCE_PATH + "highlightstyle_color-l.png";

        /// <summary>
        /// 描画オブジェクトの不透明度
        /// </summary>
        public const string RIBBONICON_TRANSPARENCY_L = ANNOTATION_RESOURCE_PATH + "transparency-l.png";

        /// <summary>
        /// スタンプの属性編集
        /// </summary>
        public const string RIBBONICON_STAMP_EDIT_L = ANNOTATION_RESOURCE_PATH + "stamp_edit-l.png";

        /// <summary>
        /// 日付スタンプの属性編集
        /// </summary>
        public const string RIBBONICON_DATETIME_EDIT_L = ANNOTATION_RESOURCE_PATH + "edit_day_time-l.png";

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        public const string RIBBONICON_RESET_OBJECT_L = ANNOTATION_RESOURCE_PATH + "reset_object-l.png";


        /// <summary>
        /// Cache behind RibbonControlDataList. It starts null and is assigned only inside that
        /// getter, the first time the getter finds null; every later read returns this same object.
        /// The field is internal, so other code in the assembly can read it directly and will see
        /// null until the property has been read once. Setting it back to null makes the next
        /// property read build a fresh list and evaluate the edition check again. It is declared
        /// above the mode key lists, which works only because no field initializer builds the list.
        /// </summary>
        internal static List<CDtRibbonControlData> s_ribbonControlDataList = null;

        /// <summary>
        /// お気に入りリボンコントロールのデータリスト
        /// </summary>
        internal static List<CDtRibbonControlData> RibbonControlDataList
        {
            // Returns the shared list, building it first when the cache is empty. Building creates
            // every CDtRibbonControlData entry in one collection initializer, removes the
            // export-favorite entry for editions other than the standard one, and leaves the
            // result in s_ribbonControlDataList. The initializer's order is the order any caller
            // enumerates. Each Separator group entry comes before the controls it heads, except
            // GROUP_DISPLAY_PANES, which follows its two pane controls, so reordering changes what
            // callers see in sequence.
            get
            {
                // This is the only branch that builds anything; once the cache is filled, the
                // getter goes straight to the return. So the edition check below runs once per
                // build, not once per read. A different value of IsStandardEdition on a later read
                // has no effect until s_ribbonControlDataList is set back to null.
                if (s_ribbonControlDataList == null)
                {
                    // Created before the list and kept in a local so that the same object can sit
                    // in the initializer, after ADD_FAVORITE, and later be passed to Remove. A
                    // second new CDtRibbonControlData with the same arguments would be a different
                    // object, and List.Remove would only find it if the type's default equality
                    // treated them as equal. GALLERY_FAVORITE and ADD_FAVORITE take
                    // s_annotationModeKeyList, but this entry takes s_bothModeKeyList. When it
                    // survives the edition check, it is therefore listed for both the Annotation
                    // and the Signature mode keys.
                    CDtRibbonControlData exportFavoriteControlData = new CDtRibbonControlData(EXPORT_FAVORITE, "GL_ANO_2000_1121", RIBBONICON_EXPORT_FAVORITE_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList);
                    // Each entry takes, in order: the control key constant, a text identifier
                    // string, a small icon, DtControlType.Separator for a group heading or
                    // DtControlType.Control for a control, DtCustomizeType.None, and one of the
                    // three mode key lists. Every icon argument is a small (-s) variant. Most are
                    // pack URI constants from this class; the sticky note, bold, italic, underline
                    // and strikethrough entries take keys from CDtCommonBitmapResourceManager.
                    // Icons may be shared: SQUARE reuses the area-select icon, and the four
                    // TEXTALIGNMENT entries reuse the object alignment icons. The initializer
                    // yields 96 entries.
                    s_ribbonControlDataList = new List<CDtRibbonControlData>()
                {
                    new CDtRibbonControlData(GROUP_MODE, "GL_ANO_2000_1007", RIBBONICON_MODE_OBJECT_SELECT_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SELECT_OBJECT, "GL_ANO_2000_1008", RIBBONICON_MODE_OBJECT_SELECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SELECT_TEXT, "GL_ANO_2000_1009", RIBBONICON_MODE_TEXT_SELECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GRAB, "GL_ANO_2000_1108", RIBBONICON_GRABMODE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SELECT_AREA, "GL_ANO_2000_1010", RIBBONICON_MODE_AREA_SELECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SQUARE, "GL_ANO_2000_1011", RIBBONICON_MODE_AREA_SELECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(POLYGON, "GL_ANO_2000_1012", RIBBONICON_MODE_POLYGON_SELECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(INSERT_MULTIPLE, "GL_ANO_2000_1013", RIBBONICON_MODE_KEEP_INSERT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GROUP_OBJECT, "GL_ANO_2000_1014", RIBBONICON_OBJECT_TEXT_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GALLERY_OBJECT, "GL_ANO_2000_1015", RIBBONICON_GALLERY_OBJECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_TEXT, "GL_ANO_2000_1019", RIBBONICON_OBJECT_TEXT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_TEXTBOX, "GL_ANO_2000_1020", RIBBONICON_OBJECT_TEXTBOX_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_COMMENT, "GL_ANO_2000_1021", RIBBONICON_OBJECT_TEXTMEMO_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_LINE, "GL_ANO_2000_1022", RIBBONICON_OBJECT_LINE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_RECTANGLE, "GL_ANO_2000_1023", RIBBONICON_OBJECT_RECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_ELLIPSE, "GL_ANO_2000_1024", RIBBONICON_OBJECT_ELLIPSE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_POLYGON, "GL_ANO_2000_1025", RIBBONICON_OBJECT_POLYGON_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_CONNECTEDLINES, "GL_ANO_2000_1026", RIBBONICON_OBJECT_CONNECTEDLINES_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_FREELINE, "GL_ANO_2000_1122", RIBBONICON_OBJECT_FREELINE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_MARKER, "GL_ANO_2000_1027", RIBBONICON_OBJECT_HIGHLIGHTER_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_MASK_RECTANGLE, "GL_ANO_2000_1028", RIBBONICON_OBJECT_MASK_RECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_MASK_ELLIPSE, "GL_ANO_2000_1029", RIBBONICON_OBJECT_MASK_ELLIPSE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(OBJECT_INSERT_IMAGE, "GL_ANO_2000_1030", RIBBONICON_OBJECT_IMAGE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GROUP_STAMP, "GL_ANO_2000_1031", RIBBONICON_STAMP_COMMON_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(STAMPS, "GL_ANO_2000_1033", RIBBONICON_STAMP_COMMON_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(DATE_STAMPS, "GL_ANO_2000_1034", RIBBONICON_STAMP_DATE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(STAMP_LIST, "GL_ANO_2000_1041", RIBBONICON_MANAGE_STAMP_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(GROUP_STICKY_NOTE, "GL_ANO_2000_1123", CDtCommonBitmapResourceManager.StickyNoteMediumButtonSmallImageSourceResourceKey, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(STICKY_NOTE_MEDIUM, "GL_ANO_2000_1124", CDtCommonBitmapResourceManager.StickyNoteMediumButtonSmallImageSourceResourceKey, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(STICKY_NOTE_LARGE, "GL_ANO_2000_1125", CDtCommonBitmapResourceManager.StickyNoteLargeButtonSmallImageSourceResourceKey, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GROUP_TEXT, "GL_ANO_2000_1042", RIBBONICON_DO_SEARCH_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SEARCH, "GL_ANO_2000_1043", RIBBONICON_DO_SEARCH_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXT_HIGH_LIGHT, "GL_ANO_2000_1044", RIBBONICON_TEXT_HIGHLIGHT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXT_UNDERLINE, "GL_ANO_2000_1045", RIBBONICON_TEXT_UNDERLINE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXT_STRIKETHROUGH, "GL_ANO_2000_1046", RIBBONICON_TEXT_STRIKETHROUGH_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXT_NOTE, "GL_ANO_2000_1047", RIBBONICON_TEXT_TEXTNOTE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GROUP_DIGITAL_STAMPS, "GL_ANO_2000_1048", RIBBONICON_DIGITALSIGNATURE_MODE_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(DIGITAL_STAMPS_STAMP, "GL_ANO_2000_1049", RIBBONICON_DIGITALSIGNATURE_MODE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SHOW_SIGNATURE_STATUS,"GL_ANO_2000_1050",CHECKBOX_IMAGE_S, DtControlType.Control, DtCustomizeType.None,s_bothModeKeyList),
                    new CDtRibbonControlData(DIGITAL_STAMPS_VERIFY_MENUBUTTON,"GL_ANO_2000_1051",RIBBONICON_SIGNATURE_VERIFY_S,DtControlType.Control, DtCustomizeType.None,s_bothModeKeyList),
                    new CDtRibbonControlData(DIGITAL_STAMPS_VERIFY, "GL_ANO_2000_1052", RIBBONICON_SIGNATURE_VERIFY_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(DIGITAL_STAMPS_VERIFY_ALL, "GL_ANO_2000_1053", RIBBONICON_SIGNATURE_VERIFY_ALL_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(GROUP_EDIT, "GL_ANO_2000_1054", RIBBONICON_ORDER_FRONT_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ORDER, "GL_ANO_2000_1055", RIBBONICON_ORDER_FRONT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(BRING_TO_FRONT, "GL_ANO_2000_1056", RIBBONICON_ORDER_FRONT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SEND_TO_BACK, "GL_ANO_2000_1057", RIBBONICON_ORDER_BACK_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(BRING_FORWARD, "GL_ANO_2000_1058", RIBBONICON_ORDER_FORWARD_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SEND_BACKWARD, "GL_ANO_2000_1059", RIBBONICON_ORDER_BACKWARD_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_GROUP_MENU, "GL_ANO_2000_1060", RIBBONICON_GROUP_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_GROUP, "GL_ANO_2000_1061", RIBBONICON_GROUP_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_UNGROUP, "GL_ANO_2000_1062", RIBBONICON_UNGROUP_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT, "GL_ANO_2000_1110", RIBBONICON_ALIGN_LEFT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT_LEFT, "GL_ANO_2000_1111", RIBBONICON_ALIGN_LEFT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT_HORIZONTALCENTER, "GL_ANO_2000_1112", RIBBONICON_ALIGN_HORIZONTALCENTER_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT_RIGHT, "GL_ANO_2000_1113", RIBBONICON_ALIGN_RIGHT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT_TOP, "GL_ANO_2000_1114", RIBBONICON_ALIGN_TOP_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT_VERTICALCENTER, "GL_ANO_2000_1115", RIBBONICON_ALIGN_VERTICALCENTER_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_ALIGNMENT_BOTTOM, "GL_ANO_2000_1116", RIBBONICON_ALIGN_BOTTOM_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GROUP_FAVORITE, "GL_ANO_2000_1001", RIBBONICON_FAVORITE_GALLERY_S, DtControlType.Separator, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(GALLERY_FAVORITE, "GL_ANO_2000_1002", RIBBONICON_FAVORITE_GALLERY_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(ADD_FAVORITE, "GL_ANO_2000_1006", RIBBONICON_ADD_FAVORITE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    exportFavoriteControlData,
                    new CDtRibbonControlData(DISPLAY_NAVIGATION_PANE, "GL_ANO_2000_1106", RIBBONICON_DISPLAY_LEFT_PANE_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(DISPLAY_PROPERTY_PANE, "GL_ANO_2000_1107", RIBBONICON_DISPLAY_RIGHT_PANE_S, DtControlType.Control,  DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(GROUP_DISPLAY_PANES, "GL_ANO_2000_1105", RIBBONICON_DISPLAY_LEFT_PANE_S, DtControlType.Separator,  DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(GROUP_SIGNATURE, "GL_ANO_2000_1091", RIBBONICON_SIGNATURE_GALLERY_S, DtControlType.Separator, DtCustomizeType.None, s_signatureModeKeyList),
                    new CDtRibbonControlData(GALLERY_SIGNATURE, "GL_ANO_2000_1092", RIBBONICON_SIGNATURE_GALLERY_S, DtControlType.Control, DtCustomizeType.None, s_signatureModeKeyList),
                    new CDtRibbonControlData(MANAGE_SIGNATURE, "GL_ANO_2000_1096", RIBBONICON_MANAGE_SIGNATURE_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList),
                    new CDtRibbonControlData(GROUP_SIGNATURE_CLOSE, "GL_ANO_2000_1097", RIBBONICON_SIGNATURE_CLOSE_S, DtControlType.Separator, DtCustomizeType.None, s_signatureModeKeyList),
                    new CDtRibbonControlData(SIGNATURE_CLOSE, "GL_ANO_2000_1098", RIBBONICON_SIGNATURE_CLOSE_S, DtControlType.Control, DtCustomizeType.None,  s_signatureModeKeyList),
                    new CDtRibbonControlData(SHOW_POPUP,"GL_ANO_2000_1087", RIBBONICON_DISPLAY_TEXTNOTE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(EDIT_AUTHOR_NAME,"GL_ANO_2000_1088", RIBBONICON_USER_NAME_SETTINGS_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(PASTE_TO_SUBSEQUENT_PAGES,"GL_ANO_2000_1085", RIBBONICON_PASTE_TO_SUBSEQUENT_PAGES_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(PASTE_SELECT,"GL_ANO_2000_1099", RIBBONICON_PASTE_SELECT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(FONT_TYPE, "GL_ANO_2000_1070", RIBBONICON_FONT_TYPE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(FONT_SIZE, "GL_ANO_2000_1071", RIBBONICON_FONT_SIZE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(FONT_BOLD, "GL_ANO_2000_1072", CDtCommonBitmapResourceManager.BoldButtonSmallImageSourceResourceKey, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList), 
                    new CDtRibbonControlData(FONT_ITALIC, "GL_ANO_2000_1073", CDtCommonBitmapResourceManager.ItalicButtonSmallImageSourceResourceKey, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(FONT_UNDERLINE, "GL_ANO_2000_1074", CDtCommonBitmapResourceManager.UnderlineButtonSmallImageSourceResourceKey, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(FONT_STRIKETHROUGH, "GL_ANO_2000_1075", CDtCommonBitmapResourceManager.StrikethroughButtonSmallImageSourceResourceKey, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(FONT_COLOR, "GL_ANO_2000_1076", RIBBONICON_FONT_COLOR_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(LINE_TYPE, "GL_ANO_2000_1077", RIBBONICON_LINE_TYPE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(LINE_THICKNESS, "GL_ANO_2000_1078", RIBBONICON_LINE_THICKNESS_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(LINE_START_TYPE, "GL_ANO_2000_1079", RIBBONICON_LINE_START_TYPE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(LINE_COLOR, "GL_ANO_2000_1080", RIBBONICON_LINE_COLOR_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(SHAPE_FILL_COLOR, "GL_ANO_2000_1081", RIBBONICON_SHAPE_FILL_COLOR_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(LINE_END_TYPE, "GL_ANO_2000_1090", RIBBONICON_LINE_END_TYPE_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXTALIGNMENT_LEFT, "GL_ANO_2000_1117", RIBBONICON_ALIGN_LEFT_S,DtControlType.Control,DtCustomizeType.None,s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXTALIGNMENT_CENTER, "GL_ANO_2000_1118", RIBBONICON_ALIGN_HORIZONTALCENTER_S,DtControlType.Control,DtCustomizeType.None,s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXTALIGNMENT_RIGHT, "GL_ANO_2000_1119", RIBBONICON_ALIGN_RIGHT_S,DtControlType.Control,DtCustomizeType.None,s_annotationModeKeyList),
                    new CDtRibbonControlData(TEXTALIGNMENT_JUSTIFY, "GL_ANO_2000_1120", RIBBONICON_ALIGN_FULL_JUSTIFY_S,DtControlType.Control,DtCustomizeType.None,s_annotationModeKeyList),
                    new CDtRibbonControlData(HIGH_LIGHT_COLOR, "GL_ANO_2000_1109", RIBBONICON_HIGHLIGHT_COLOR_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(TRANSPARENCY, "GL_ANO_2000_1082", RIBBONICON_TRANSPARENCY_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(STAMP_EDIT, "GL_ANO_2000_1083", RIBBONICON_STAMP_EDIT_S, DtControlType.Control, DtCustomizeType.None, s_annotationModeKeyList),
                    new CDtRibbonControlData(DATETIME_EDIT, "GL_ANO_2000_1069", RIBBONICON_DATETIME_EDIT_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList), 
                    new CDtRibbonControlData(RESET_OBJECT, "GL_ANO_2000_1084", RIBBONICON_RESET_OBJECT_S, DtControlType.Control, DtCustomizeType.None, s_bothModeKeyList)
                };
                    // Runs after the initializer, so the export entry is first placed at its
                    // position and then taken out by reference. In the standard edition the list
                    // keeps all 96 entries. In any other edition it has 95: every entry after
                    // ADD_FAVORITE moves up one index, and DISPLAY_NAVIGATION_PANE takes the
                    // export entry's former place. The check sits inside the null branch, so it is
                    // evaluated only while building and its outcome is cached with the list.
                    if (!CDtCommonDefines.IsStandardEdition)
                    {
                        // 標準版以外はエクスポートを非表示
                        s_ribbonControlDataList.Remove(exportFavoriteControlData);
                    }
                }

                // Returns the cached object itself, not a copy, so every caller shares one list.
                // An Add, Remove or reorder made through any returned reference is seen by all
                // later readers. The build step does not run again to undo it, because the cache
                // is no longer null. Both paths reach this line with the field assigned, so the
                // value returned is not null.
                return s_ribbonControlDataList;
            }
        }

        /// <summary>
        /// Mode key list for controls that apply only to the Annotation mode; 80 of the list's
        /// entries take it. Static field initializers run in the order they are written, and they
        /// finish before any of these static fields is first read. So these three lists are already
        /// filled when RibbonControlDataList builds, even though they are declared after it.
        /// Building the list in a field initializer placed above them would instead pass null for
        /// every mode list.
        /// </summary>
        private static List<string> s_annotationModeKeyList = new List<string>() { "Annotation" };
        /// <summary>
        /// Mode key list for controls that apply only to the Signature mode. Four entries use it:
        /// GROUP_SIGNATURE, GALLERY_SIGNATURE, GROUP_SIGNATURE_CLOSE and SIGNATURE_CLOSE. That is
        /// every Signature_-prefixed key placed in the list except MANAGE_SIGNATURE, which takes
        /// s_bothModeKeyList. This one List object is passed to all four entries; no entry gets a
        /// separate copy.
        /// </summary>
        private static List<string> s_signatureModeKeyList = new List<string>() { "Signature" };
        /// <summary>
        /// Mode key list naming both modes, Annotation first and then Signature. Twelve entries
        /// take it: the export-favorite entry, STAMP_LIST, the signature status and three verify
        /// controls, the two pane toggles and their group, MANAGE_SIGNATURE, DATETIME_EDIT and
        /// RESET_OBJECT. Like the other two lists, it is private and created once when the class's
        /// static fields are initialized. The same object is passed to each of those entries.
        /// </summary>
        private static List<string> s_bothModeKeyList = new List<string>() { "Annotation", "Signature" };
    }
}
