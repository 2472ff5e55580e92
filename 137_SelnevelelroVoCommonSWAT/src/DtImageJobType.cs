namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 画像補正処理の種類
    /// </summary>
    public enum DtImageJobType
    {
        /// <summary>
        /// 未指定
        /// </summary>
        None,

        /// <summary>
        /// 画像補正
        /// </summary>
        /// <remarks>画像を補正するだけの処理</remarks>
        ImageCorrect,

        /// <summary>
        /// 画像回転方向検知
        /// </summary>
        /// <remarks>画像をOCRで方向検知する処理</remarks>
        RotateDetection
    }
}
