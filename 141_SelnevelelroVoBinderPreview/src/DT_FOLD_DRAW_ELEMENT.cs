namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 折り位置の描画要素
    /// </summary>
    internal struct DT_FOLD_DRAW_ELEMENT
    {
        /// <summary>
        /// 折り線の描画要素
        /// </summary>
        public DT_FRAME_DRAW_ELEMENT? FrameDrawElement;

        /// <summary>
        /// 折り番号画像の描画要素
        /// </summary>
        public DT_IMAGE_DRAW_ELEMENT? ImageDrawElement;
    }
}
