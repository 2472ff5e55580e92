namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索の入力値ボックスの種類
    /// </summary>
    public enum DtSearchValueBoxType
    {
        /// <summary>
        /// コンボボックス（文字列・数値）
        /// </summary>
        ComboBox,

        /// <summary>
        /// テキストボックス
        /// </summary>
        TextBox,

        /// <summary>
        /// チェックボックス（Boolean）
        /// </summary>
        CheckBox,

        /// <summary>
        /// 日時
        /// </summary>
        DateTime,

        /// <summary>
        /// メモアイコン（色）
        /// </summary>
        MemoIcon,

        /// <summary>
        /// 入力値ボックスなし
        /// </summary>
        NoInputValueBox
    }
}
