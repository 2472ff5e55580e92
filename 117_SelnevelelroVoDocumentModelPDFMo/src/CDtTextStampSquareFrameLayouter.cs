/*
 * Square-frame variant of the frameless stamp layouter. It only fixes the frame type to
 * StampBoxTypes.Square through the base constructor and prefixes the base ToString text, so all
 * sizing and placement come from the base class.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System.Windows;

    /// <summary>
    /// 角枠文字印影標準レイアウター
    /// </summary>
    internal class CDtTextStampSquareFrameLayouter : CDtTextStampFramelessLayouter
    {
        #region 定数
        /// <summary>
        /// ログに表示するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtTextStampSquareFrameLayouter";
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化します。
        /// </summary>
        public CDtTextStampSquareFrameLayouter()
            : base(StampBoxTypes.Square)
        {
        }
        #endregion

        #region オーバーライド

        /// <summary>
        /// このオブジェクトを表す文字列を返す。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion
    }
}
