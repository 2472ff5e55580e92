namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーション用画像の伸縮方式
    /// </summary>
    public enum DtAdornerItemImageScaling
    {
        /// <summary>
        /// 伸縮しない（アイテムの配置領域に描画する）
        /// </summary>
        None,

        /// <summary>
        /// 描画領域の内側いっぱいに伸縮する
        /// </summary>
        FitInternal,
    }
}
