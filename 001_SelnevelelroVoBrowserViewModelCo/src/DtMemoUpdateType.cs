namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// メモ更新の種類
    /// </summary>
    public enum DtMemoUpdateType
    {
        /// <summary>
        /// なし
        /// </summary>
        NONE,

        /// <summary>
        /// 更新
        /// </summary>
        Update,

        /// <summary>
        /// 更新しない
        /// </summary>
        NotUpdate,

        /// <summary>
        /// 新規に更新
        /// </summary>
        UPDATE_TO_NEW,

        /// <summary>
        /// 削除
        /// </summary>
        Deleted,

        /// <summary>
        /// 変更あり
        /// </summary>
        Modified,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,

        /// <summary>
        /// 描画データ
        /// </summary>
        DrawData,

        /// <summary>
        /// テキストボックスのフォーカス喪失
        /// </summary>
        TextBoxLostFocus,

        /// <summary>
        /// 日付切り替えによる更新
        /// </summary>
        DateSwitchingUpdate
    }
}
