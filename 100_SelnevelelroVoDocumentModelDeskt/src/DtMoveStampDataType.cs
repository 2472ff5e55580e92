namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// 登録済みスタンプの移動方向を表す。
    /// </summary>
    /// <remarks>
    /// なし
    /// </remarks>
    public enum DtMoveStampDataType
    {
        /// <summary>
        /// 前方に移動する
        /// </summary>
        Front = 0,

        /// <summary>
        /// 後方に移動する
        /// </summary>
        Back = 1
    }
}
