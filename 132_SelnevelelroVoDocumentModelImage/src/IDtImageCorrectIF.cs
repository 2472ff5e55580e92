namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像補正インターフェース
    /// </summary>
    public interface IDtImageCorrectIF
    {
        /// <summary>
        /// 画像補正を開始する。
        /// </summary>
        IDtImageCorrectExecutor BeginImageCorrect(CDtImageCorrectParameter i_imageCorrectParameter);

        /// <summary>
        /// 画像補正を終了する。
        /// </summary>
        CDtImageCorrectResult EndImageCorrect(IDtImageCorrectExecutor i_executor);
    }
}
