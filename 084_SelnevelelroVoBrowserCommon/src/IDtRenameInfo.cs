namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 名前の変更ができるアイテム (編集ボックスの編集対象)
    /// </summary>
    public interface IDtRenameInfo
    {
        /// <summary>
        /// 名前を変更できるか否か
        /// </summary>
        bool CanRename { get; }

        /// <summary>
        /// 編集中か否か
        /// </summary>
        bool IsEditMode { get; set; }

        /// <summary>
        /// 編集中の名前
        /// </summary>
        string EditName { get; set; }

        /// <summary>
        /// 編集前の名前
        /// </summary>
        string OldName { get; set; }
    }
}
