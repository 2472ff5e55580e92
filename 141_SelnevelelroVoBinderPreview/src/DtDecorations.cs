using System;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// 描画する加工の種別（組み合わせ可）
    /// </summary>
    [Flags]
    internal enum DtDecorations
    {
        /// <summary>
        /// 加工なし
        /// </summary>
        None = 0,

        /// <summary>
        /// パンチ
        /// </summary>
        Punch = 1,

        /// <summary>
        /// ステープル
        /// </summary>
        Staple = 2,

        /// <summary>
        /// 中綴じ
        /// </summary>
        SaddleStitch = 4,
    }
}
