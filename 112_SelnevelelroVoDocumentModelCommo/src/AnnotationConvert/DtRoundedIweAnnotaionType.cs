namespace Selnevel.elroVo.DocumentModel.Common.AnnotationConvert
{
    /// <summary>
    /// アノテーション型を特定するために対応しているiWeb用アノテーション種別を示します。
    /// </summary>
    /// <remarks>
    /// <para>Alter対応で追加の場合は、最後の'Button'の後に追加してください。</para>
    /// </remarks>
    public enum DtRoundedIweAnnotaionType
    {
        /// <summary>
        /// 対象外
        /// </summary>
        None = 0,

        /// <summary>
        /// テキスト
        /// </summary>
        Text,

        /// <summary>
        /// フリーテキスト
        /// </summary>
        FreeText,

        /// <summary>
        /// フォームテキスト
        /// </summary>
        FormText,

        /// <summary>
        /// コンボボックス
        /// </summary>
        Combobox,

        /// <summary>
        /// リストボックス
        /// </summary>
        ListBox,

        /// <summary>
        /// オプションボタン
        /// </summary>
        RadioButton,

        /// <summary>
        /// ボタン
        /// </summary>
        Button,

        /// <summary>
        /// テキストスタンプ
        /// </summary>
        TextStamp,

        /// <summary>
        /// ビットマップスタンプ
        /// </summary>
        BitmapStamp,

        /// <summary>
        /// メモ
        /// </summary>
        Memo,

        /// <summary>
        /// マーカー(カレット)
        /// </summary>
        Hilight,

        /// <summary>
        /// 矩形マーカー
        /// </summary>
        Marker,

        /// <summary>
        /// 四角
        /// </summary>
        Box,

        /// <summary>
        /// 楕円
        /// </summary>
        Ellipse,

        /// <summary>
        /// 線
        /// </summary>
        Line,

        /// <summary>
        /// 四角塗り潰し
        /// </summary>
        BoxMask,

        /// <summary>
        /// 円塗り潰し
        /// </summary>
        EllipseMask
    }
}
