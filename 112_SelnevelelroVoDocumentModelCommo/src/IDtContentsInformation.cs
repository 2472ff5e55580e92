namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 目次の付与情報のインターフェース。
    /// </summary>
    public interface IDtContentsInformation
    {
        /// <summary>
        /// タイトルを取得します。
        /// </summary>
        string Title { get; }

        /// <summary>
        /// 複製を作成します。
        /// </summary>
        /// <returns>複製した目次の付与情報を返します。</returns>
        IDtContentsInformation Clone();
    }
}
