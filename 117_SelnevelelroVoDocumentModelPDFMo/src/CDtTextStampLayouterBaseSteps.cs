namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキストスタンプレイアウト計算クラス(枠の種類ごとに異なる計算手順)
    /// </summary>
    internal abstract partial class CDtTextStampLayouterBase
    {
        #region protected method
        /// <summary>
        /// 文字サイズ算出処理
        /// </summary>
        protected abstract void calculateTextSize();

        /// <summary>
        /// 中心を基準に文字列の配置を算出する
        /// </summary>
        protected abstract void calculateLayoutedTextCenterPoint();

        /// <summary>
        /// 外郭矩形サイズ算出処理
        /// </summary>
        protected abstract void calculateRectSize();

        /// <summary>
        /// 区切り線位置算出処理
        /// </summary>
        protected abstract void calculateSeparatorPoint();

        /// <summary>
        /// 文字揃え位置算出処理
        /// </summary>
        protected abstract void calculateTextAlignmentPoint();
        #endregion protected method
    }
}
