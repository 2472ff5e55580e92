namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 出力先フォルダへの動作 (<see cref="CDtOutputBarCommon.ShowActionTypeSelectMessageBox"/>)。
    /// </summary>
    public enum DtActionType
    {
        /// <summary>
        /// 選択なし (キャンセル)
        /// </summary>
        None,

        /// <summary>
        /// 移動
        /// </summary>
        Move,

        /// <summary>
        /// コピー
        /// </summary>
        Copy,

        /// <summary>
        /// 名前の変更
        /// </summary>
        Rename,
    }
}
