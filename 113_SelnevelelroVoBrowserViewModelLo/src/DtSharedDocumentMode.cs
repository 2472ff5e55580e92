namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 共有文書の管理コマンドの種別 (<see cref="CDtCabinetCheckCommon.CanSharedManagement"/>)
    /// </summary>
    public enum DtSharedDocumentMode
    {
        /// <summary>
        /// 読取専用で開く
        /// </summary>
        ReadOnly,

        /// <summary>
        /// チェックアウトして開く
        /// </summary>
        ToCheckOut,

        /// <summary>
        /// チェックインして閉じる
        /// </summary>
        ToCheckIn,

        /// <summary>
        /// チェックアウト取消
        /// </summary>
        CheckOutCancel,

        /// <summary>
        /// バージョン一覧
        /// </summary>
        ShowVersionList,

        /// <summary>
        /// 上書き
        /// </summary>
        Upload,
    }
}
