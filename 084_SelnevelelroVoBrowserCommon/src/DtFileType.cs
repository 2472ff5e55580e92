namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// アイテムの種類 (<see cref="CDtCopyItemData.FileType"/>)。
    /// </summary>
    public enum DtFileType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        /// <summary>
        /// ファイル
        /// </summary>
        File,
    }
}
