namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// 定義用クラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "ANO";

        /// <summary>
        /// コンポーネントID（注釈のログ用）
        /// </summary>
        internal const string ANNOTATION_COMPONENT_ID = "Annotation";

        /// <summary>
        /// 注釈モードのモードキー
        /// </summary>
        internal const string ANNOTATION_MODE_KEY = "Annotation";

        /// <summary>
        /// 署名モードのモードキー
        /// </summary>
        internal const string SIGNATURE_MODE_KEY = "Signature";

        /// <summary>
        /// 注釈のRibbon Tabのキー
        /// </summary>
        internal const string ANNOTATION_RIBBONTAB_KEY = "AnnotationRibbonTab";

        /// <summary>
        /// 注釈のナビゲーション・タブのキー
        /// </summary>
        internal const string NAVI_ANNOTATION_TAB_KEY = "AnnotationNavigationTabItem";

        /// <summary>
        /// 署名のRibbon Tabのキー
        /// </summary>
        internal const string SIGNATURE_RIBBONTAB_KEY = "SignatureRibbonTab";

        /// <summary>
        /// 新規作成のナビゲーション・タブのキー
        /// </summary>
        internal const string NAVI_SIGNATURE_TAB_KEY = "AnnotationSinatureTabItem";

        /// <summary>
        /// 単位：インチ
        /// </summary>
        public const string LENGTH_UNIT_INCH = "inch";

        /// <summary>
        /// 編集お気に入りMutexネーム
        /// </summary>
        internal const string EDITING_FAVORITE_MUTEX_NAME = @"Local\elroVo.EditingFavorite";

        /// <summary>
        /// 設定値変更通知 （お気に入りを設定値変更通知に反映する）イベント定義
        /// </summary>
        internal const string REFLECT_FAVORITE_ANNOTATION = "ReflectFavoriteAnnotation";

        /// <summary>
        /// 設定値変更通知 （スタンプ一覧を設定値変更通知に反映する）イベント定義
        /// </summary>
        internal const string REFLECT_STAMPLIST = "ReflectStampList";

        /// <summary>
        /// 操作通知 注釈操作（現在のページの注釈操作を通知）
        /// </summary>
        internal const string UPDATE_CURRENT_PAGE_ANNOTAION = "UpdateCurrentPageAnnotaion";

        /// <summary>
        /// 操作通知 注釈操作（全ページの注釈操作を通知）
        /// </summary>
        internal const string UPDATE_ALL_PAGE_ANNOTAION = "UpdateAllPageAnnotaion";

        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// 注釈データ取得時の除外指定なし（全データを取得する）
        /// </summary>
        internal const Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.DtDataExclusion DATA_EXCLUSION_NONE = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.DtDataExclusion.None;

        /// <summary>
        /// ページ回転角：半回転（度）
        /// </summary>
        internal const int PAGE_ROTATE_HALF_CIRCLE = 180;

        /// <summary>
        /// ページ回転角：四半回転（度）
        /// </summary>
        internal const int PAGE_ROTATE_QUARTER_CIRCLE = 90;
    }
}
