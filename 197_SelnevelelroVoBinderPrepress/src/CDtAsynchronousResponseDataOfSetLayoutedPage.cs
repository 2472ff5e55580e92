/*
 * Defines a response that pairs one layouted page with its position, with the SetLayoutedPage kind
 * set in its constructor.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、レイアウト済みページのセットを依頼するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfSetLayoutedPage : CDtAsynchronousResponseData
    {
        /// <summary>
        /// レイアウト位置。
        /// </summary>
        public CDtPrepressPosition LayoutedPagePosition { get; set; }

        /// <summary>
        /// １面分のレイアウト結果。
        /// </summary>
        public CDtLayoutedPage LayoutedPage { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfSetLayoutedPage()
        {
            Kind               = DtAsynchronousResponseKind.SetLayoutedPage;

            // The position starts as a new, non-null object, but the page starts null until the
            // sender assigns one.
            LayoutedPagePosition = new CDtPrepressPosition();
            LayoutedPage           = null;
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} LayoutedPagePosition: {1} LayoutedPage: {2}", base.ToString(), LayoutedPagePosition, LayoutedPage);
        }
    }
}
