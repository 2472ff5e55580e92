/*
 * Groups one page's header/footer data by horizontal draw position: Left, Center and Right. Each
 * slot is null until it is set.
 */
using System.Globalization;

namespace Selnevel.elroVo.Binder.Prepress
{
    internal class CDtHeaderFooterPageDataPosition
    {
        public CDtHeaderFooterPageData Left { get; set; }

        public CDtHeaderFooterPageData Center { get; set; }

        public CDtHeaderFooterPageData Right { get; set; }

        public CDtHeaderFooterPageDataPosition()
        {
            this.Left   = null;
            this.Center = null;
            this.Right  = null;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Left: {0}, Center: {1}, Right: {2}", this.Left, this.Center, this.Right);
        }
    }
}
