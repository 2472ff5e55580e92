using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// WorkPane用定数クラス
    /// </summary>
    static internal class CDtWorkPaneDefines
    {
        /// <summary>
        /// 差し込みページが作れるプレビューエリアの最小サイズ(px)
        /// ※ここより小さくならないように表示倍率を調整
        /// </summary>
        public const int LAYOUTED_PAGE_MINIMUM_AREA_SIZE = 50;

        /// <summary>
        /// プレビュー画像作成済みの場合のスタイル名
        /// </summary>
        public const string IMAGE_CREATED_STYLE_NAME = "ImageCreatedStyle";
        /// <summary>
        /// プレビュー画像作成失敗時のスタイル名
        /// </summary>
        public const string IMAGE_CREATE_FAILURE_STYLE_NAME = "ImageCreateFailureStyle";
        /// <summary>
        /// プレビュー画像作成中のスタイル名
        /// </summary>
        public const string IMAGE_CREATING_STYLE_NAME = "ImageCreatingStyle";

        /// <summary>
        /// マウスホイールスクロールによるプレビュー倍率の変動値
        /// </summary>
        public const double MOUSE_WHEEL_CHANGE_ZOOM = 0.1;

        /// <summary>
        /// スクロール動作制御の変位値
        /// </summary>
        public const int SCROLL_VALUE = 50;

        /// <summary>
        /// 片面の場合の、ページ数計算用インクリメント値(pages)
        /// </summary>
        public const int ITEM_INCREMENT_ONE_SIDE = 1;

        /// <summary>
        /// 両面（中綴じ以外）の場合の、ページ数計算用インクリメント値(pages)
        /// </summary>
        public const int ITEM_INCREMENT_BOTH_SIDES = 2;

        /// <summary>
        /// 中綴じの場合の、ページ数計算用インクリメント値(pages)
        /// </summary>
        public const int ITEM_INCREMENT_BOOKLET = 1;
        
        /// <summary>
        /// 全体表示の場合、インクリメント設定に関わらず、何行の増加となるか
        /// </summary>
        public const int WHOLE_PAGE_EXTENDED_ROW_NUM = 3;

        /// <summary>
        /// ビューポート幅計算の為の定数(px)
        /// </summary>
        public const double EXTENT_WIDTH_MARGIN = 5.0f;

        /// <summary>
        /// 挿紙描画要素のPenThickness値(px)
        /// </summary>
        public const double INSERT_LINE_PEN_THICKNESS = 3.0f;

        /// <summary>
        /// プレビュー外へオフセットする場合の、挿紙描画要素のオフセット値(px)
        /// </summary>
        public const double INSERT_LINE_OFFSET_OUTSIDE_PREVIEW_IMAGE = 10.0f;

        /// <summary>
        /// 一片BindSideのSidesValue用Margin値
        /// </summary>
        public static readonly Thickness MARGIN_ONE_SIDE =
            new Thickness(20, 25, 0, 43);

        /// <summary>
        /// 中綴じ以外の両面BindSideのSidesValue用Margin値（表面時）
        /// </summary>
        public static readonly Thickness MARGIN_BOTH_SIDES_FRONT =
            new Thickness(20, 25, 0, 53);

        /// <summary>
        /// 中綴じ以外の両面BindSideのSidesValue用Margin値（裏面時）
        /// </summary>
        public static readonly Thickness MARGIN_BOTH_SIDES_BACK =
            new Thickness(10, 35, 0, 43);

        /// <summary>
        /// 中綴じBindSideのSidesValue用Margin値
        /// </summary>
        public static readonly Thickness MARGIN_BOOKLET =
            new Thickness(20, 25, 0, 43);

        /// <summary>
        /// プレビュー表示可能最大サイズ
        /// </summary>
        internal const double MaxPreviewCacheThreshold = 2048;

        /// <summary>
        /// 可視判定マージン
        /// </summary>
        internal const double VISIBLE_JUDGMENT_ALLOWANCE = 0.1;
    }
}
