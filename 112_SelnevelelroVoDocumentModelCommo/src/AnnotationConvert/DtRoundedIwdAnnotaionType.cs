namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert
{
    /// <summary>
    /// アノテーション型を特定するために対応しているiWP用アノテーション種別を示します。
    /// </summary>
    /// <remarks>
    /// <para>Alter対応で追加の場合は、最後の'TextAnnotation'の後に追加してください。</para>
    /// </remarks>
    public enum DtRoundedIwdAnnotaionType
    {
        /// <summary>
        /// 対象外
        /// </summary>
        None = 0,

        /// <summary>
        /// ファイルアノテーション
        /// </summary>
        FileAnnotation,

        /// <summary>
        /// リンクアノテーション
        /// </summary>
        LinkAnnotation,

        /// <summary>
        /// ハイライトアノテーション
        /// </summary>
        HighlightAnnotation,

        /// <summary>
        /// 直線アノテーション
        /// </summary>
        LineAnnotation,

        /// <summary>
        /// 多角形アノテーション
        /// </summary>
        PolygonAnnotation,

        /// <summary>
        /// 四角形アノテーション
        /// </summary>
        RectangleAnnotation,

        /// <summary>
        /// 楕円アノテーション
        /// </summary>
        EllipseAnnotation,

        /// <summary>
        /// 音声付き注釈アノテーション
        /// </summary>
        SoundMarkAnnotation,

        /// <summary>
        /// フリーハンドアノテーション
        /// </summary>
        InkAnnotation,

        /// <summary>
        /// 折れ線アノテーション
        /// </summary>
        PolyLineAnnotation,

        /// <summary>
        /// スタンプアノテーション
        /// </summary>
        StampAnnotation,

        /// <summary>
        /// テキストアノテーション
        /// </summary>
        TextAnnotation,

        /// <summary>
        /// メモ(テキストボックス)アノテーション
        /// </summary>
        Const_DT_PM_MEMO,

        /// <summary>
        /// 四角塗り潰しアノテーション
        /// </summary>
        Const_DT_PM_RECTMASK,

        /// <summary>
        /// 円塗り潰しアノテーション
        /// </summary>
        Const_DT_PM_CIRCLEMASK
    }
}
