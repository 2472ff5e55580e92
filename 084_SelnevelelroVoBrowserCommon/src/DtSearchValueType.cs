namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索条件の値の種類 (CDtDetailSearchConstants.GetValueType)。
    /// </summary>
    public enum DtSearchValueType
    {
        /// <summary>
        /// 種類なし
        /// </summary>
        NoneType,

        /// <summary>
        /// 文字列
        /// </summary>
        StringType,

        /// <summary>
        /// 複数行テキスト
        /// </summary>
        NoteType,

        /// <summary>
        /// 整数
        /// </summary>
        NumberType,

        /// <summary>
        /// 小数
        /// </summary>
        DoubleType,

        /// <summary>
        /// 日時
        /// </summary>
        DatetimeType,

        /// <summary>
        /// 真偽値
        /// </summary>
        BooleanType,

        /// <summary>
        /// 選択肢
        /// </summary>
        ChoiceType,

        /// <summary>
        /// 注釈
        /// </summary>
        Annotation,

        /// <summary>
        /// 色
        /// </summary>
        Color,
    }
}
