/*
 * Holds the numbering and flags for one header/footer draw position on one page, together with the
 * document-page and layouted-page positions it belongs to. The cache manager stores and returns
 * these objects. Clone gives an independent copy of the numeric and flag values.
 */
using System.Globalization;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    internal class CDtHeaderFooterPageData
    {
        public int ChapterNumber { get; set; }

        public int PhysicalChapterNumber { get; set; }

        public int PageNumberInChapter { get; set; }

        public int PageNumber { get; set; }

        public int PhysicalPageNumber { get; set; }

        public DtApplyTextFlag ApplyTextFlag { get; set; }

        public DtCountNumberFlag CountNumberFlag { get; set; }

        public CDtTreePosition DocumentPagePosition { get; set; }

        public CDtPrepressPosition LayoutedPagePosition { get; set; }

        /// <summary>
        /// Nullable so that "no total" differs from a total of zero. The constructor leaves it
        /// null.
        /// </summary>
        public int? TotalPageNumber { get; set; }

        /// <summary>
        /// Only some members are set explicitly. The others keep their defaults:
        /// PhysicalChapterNumber and PhysicalPageNumber are 0, CountNumberFlag is its zero value,
        /// and both positions and TotalPageNumber are null.
        /// </summary>
        public CDtHeaderFooterPageData()
        {
            this.ChapterNumber = 0;

            this.PageNumberInChapter = 0;

            this.PageNumber = 0;

            this.ApplyTextFlag = DtApplyTextFlag.None;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "ChapterNumber: {0} PhysicalChapterNumber: {1} PageNumberInChapter: {2} PageNumber: {3} PhysicalPageNumber: {4} ApplyTextFlag: {5} CountNumberFlag: {6} DocumentPagePosition: {7} LayoutedPagePosition: {8} TotalPageNumber: {9}",
                this.ChapterNumber,
                this.PhysicalChapterNumber,
                this.PageNumberInChapter,
                this.PageNumber,
                this.PhysicalPageNumber,
                this.ApplyTextFlag,
                this.CountNumberFlag,
                this.DocumentPagePosition,
                this.LayoutedPagePosition,
                this.TotalPageNumber);
        }

        /// <summary>
        /// Creates a new instance and copies every property onto it. The two position properties
        /// are assigned as they are and are not cloned themselves.
        /// </summary>
        public CDtHeaderFooterPageData Clone()
        {
            CDtHeaderFooterPageData clone = new CDtHeaderFooterPageData();
            clone.ChapterNumber = this.ChapterNumber;
            clone.PhysicalChapterNumber = this.PhysicalChapterNumber;
            clone.PageNumberInChapter = this.PageNumberInChapter;
            clone.PageNumber = this.PageNumber;
            clone.PhysicalPageNumber = this.PhysicalPageNumber;
            clone.ApplyTextFlag = this.ApplyTextFlag;
            clone.CountNumberFlag = this.CountNumberFlag;
            clone.DocumentPagePosition = this.DocumentPagePosition;
            clone.LayoutedPagePosition = this.LayoutedPagePosition;
            clone.TotalPageNumber = this.TotalPageNumber;
            return clone;
        }
    }
}
