using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像補正を実行するインターフェース。
    /// </summary>
    public interface IDtImageCorrectExecutor
    {
        /// <summary>
        /// スキャナで取り込まれた画像の補正が可能かどうか。
        /// </summary>
        DtCorrectImageResult CanInitialized
        {
            // Returns a DtCorrectImageResult rather than a bool, so a refusal can carry its kind,
            // such as an image processing error, a memory error or a full disk, instead of only a
            // no. Success is a separate member, distinct from None.
            get;
        }

        /// <summary>
        /// スキャンした画像を取得する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>元画像を含んだ画像データ</returns>
        CDtImageCorrectInputData GetImage(int i_pageIndex);

        /// <summary>
        /// 画像補正を行う。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_sourceImageData">元画像を含んだ画像データ</param>
        /// <param name="i_imageCorrectParameter">適用する補正パラメータ</param>
        /// <returns>補正後のイメージ</returns>
        CDtImageCorrectOutputData CorrectImage(int i_pageIndex, CDtImageCorrectInputData i_sourceImageData, CDtImageCorrectParameter i_imageCorrectParameter);

        /// <summary>
        /// 指定されたページの画像を渡された画像と置き換える。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_image">置き換え後の画像</param>
        /// <param name="i_imageFormat">置き換え後の画像の画像形式。置き換え後に画像形式が変わらない場合は、指定されたページの画像形式をしてください。</param>
        /// <param name="i_rotateAngle">置き換え後の画像の回転角度</param>
        /// <returns>画像補正結果</returns>
        DtCorrectImageResult ReplaceImage(int i_pageIndex, CDtImageCorrectOutputData i_image, DtImageFormat i_imageFormat, int i_rotateAngle);
    }
}
