namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// PDFテキストスタンプ情報.
    /// </summary>
    public class CDtPDFTextStampInfo
    {
        /// <summary>
        /// Gets PDFTextInfoリスト.
        /// </summary>
        public IList<CDtPDFTextInfo> PDFTextInfoList { get; private set; }

        /// <summary>
        /// Gets ブロックテキスト情報リスト.
        /// </summary>
        public IList<CDtPDFTextStampBlockInfo> BlockTextInfoList { get; private set; }

        /// <summary>
        /// Gets or setsボーダー領域.
        /// </summary>
        public Rect BorderRect { get; set; }

        /// <summary>
        /// Gets or sets オフセット補正量.
        /// </summary>
        public CDtOffsetAdjustment OffsetAdjustment { get; set; }

        /// <summary>
        /// Gets or sets 角丸の半径.
        /// </summary>
        public CDtSquareRadius SquareRadius { get; set; }

        /// <summary>
        /// Gets スタンプ挿入した文字の間の境界線情報のリスト.
        /// </summary>
        public IList<CDtTextStampSeparatorInfo> SeparatorInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPDFTextStampInfo"/> class.
        /// コンストラクタ.
        /// </summary>
        public CDtPDFTextStampInfo()
        {
            // Each list starts empty, never null, and has a private setter, so callers add to the
            // list in place instead of replacing it.
            this.OffsetAdjustment = CDtOffsetAdjustment.Empty;
            // Rect.Empty reports IsEmpty as true (infinite position, negative infinite size), so a
            // border that was never set can't be mistaken for a zero-size rectangle at the origin.
            this.BorderRect = Rect.Empty;
            this.PDFTextInfoList = new List<CDtPDFTextInfo>();
            this.BlockTextInfoList = new List<CDtPDFTextStampBlockInfo>();
            this.SeparatorInfo = new List<CDtTextStampSeparatorInfo>();
        }

        /// <summary>
        /// 『Base Class Eliminate』
        /// プロパティの一覧を”Name: Value, Name: Value,…”の形式で連結した文字列を返す.
        /// </summary>
        /// <returns>連結した文字列を返す.</returns>
        public override string ToString()
        {
            // Values are formatted with the current culture, so decimal separators in BorderRect
            // change with the user's locale. Use this text for logging, not for parsing.
            StringBuilder body = new StringBuilder();
            body.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            body.AppendFormat(CultureInfo.CurrentCulture, ", OffsetAdjustment: {0}", this.OffsetAdjustment);
            body.AppendFormat(CultureInfo.CurrentCulture, ", SquareRadius: {0}", this.SquareRadius);
            body.AppendFormat(CultureInfo.CurrentCulture, ", BorderRect: {0}", this.BorderRect);
            body.AppendFormat(CultureInfo.CurrentCulture, ", PDFTextInfoList: {0}", this.PDFTextInfoList);
            body.AppendFormat(CultureInfo.CurrentCulture, ", BlockTextInfoList: {0}", this.BlockTextInfoList);
            body.AppendFormat(CultureInfo.CurrentCulture, ", SeparatorInfo: {0}", this.SeparatorInfo);
            return body.ToString();
        }
    }
}
