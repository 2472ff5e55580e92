using System;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// プレビュー描画の滑らか描画のフラグ
    /// </summary>
    [Flags]
    public enum DtImageSmoothing
    {
        /// <summary>
        /// 滑らか描画無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 文字の滑らか描画
        /// </summary>
        Text = 1,

        /// <summary>
        /// 画像の滑らか描画
        /// </summary>
        Image = 2,

        /// <summary>
        /// ベクター描画要素（線や罫線など）の滑らか描画
        /// </summary>
        Graphic = 4,

        /// <summary>
        /// 高品質描画（文字・画像・ベクターすべてを滑らかに描画する）
        /// </summary>
        imagingSmoothingModeHighQualityBilinear = Text | Image | Graphic,
    }
}
