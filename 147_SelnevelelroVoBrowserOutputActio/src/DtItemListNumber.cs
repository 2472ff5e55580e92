namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    /// <summary>
    /// ファイル名カスタマイズの利用可能項目の番号
    /// (選択状態リストと利用可能項目リストのキー。CDtOuterActionFolderIconData の 0～3 と同じ番号)
    /// </summary>
    public enum DtItemListNumber
    {
        /// <summary>
        /// 元のファイル名
        /// </summary>
        BaseFileName = 0,

        /// <summary>
        /// ユーザー入力
        /// </summary>
        UserInput = 1,

        /// <summary>
        /// 指定値 (プリセット値)
        /// </summary>
        Preset = 2,

        /// <summary>
        /// ユーザー名
        /// </summary>
        UserName = 3,
    }
}
