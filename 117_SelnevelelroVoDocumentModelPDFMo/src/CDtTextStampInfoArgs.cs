using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Linq;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// TextStamp information class
    /// </summary>
    public class CDtTextStampInfoArgs
    {
        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>The direction.</value>
        public DtTextStampDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets the type of the stamp box.
        /// </summary>
        /// <value>The type of the stamp box.</value>
        public StampBoxTypes StampBoxType { get; set; }

        /// <summary>
        /// Gets or sets the size of the outer.
        /// </summary>
        /// <value>The size of the outer.</value>
        public Size OuterSize { get; set; }

        /// <summary>
        /// Gets or sets the offset adjustment.
        /// </summary>
        /// <value>The offset adjustment.</value>
        public CDtOffsetAdjustment OffsetAdjustment { get; set; }

        /// <summary>
        /// List of TextStamp block information
        /// </summary>
        /// <value>The block info list.</value>
        public IList<CDtTextStampBlockInfoArgs> BlockInfoList { get; }

        /// <summary>
        /// Minimum size of the font.
        /// </summary>
        /// <value>The size of the min font.</value>
        public double MinFontSize { get; set; }

        /// <summary>
        /// Maximum size of the font.
        /// </summary>
        /// <value>The size of the max font.</value>
        public double MaxFontSize { get; set; }

        /// <summary>
        /// Gets or sets the minimum size of the border.
        /// </summary>
        /// <value>The size of the min border.</value>
        public Size MinBorderSize { get; set; }

        /// <summary>
        /// Gets or sets the index of the center block.
        /// </summary>
        /// <value>
        /// The index of the center block.
        /// </value>
        public int? CenterBlockIndex { get; set; }

        /// <summary>
        /// Gets or sets the default font for vertical text.
        /// </summary>
        /// <value>
        /// The default vertical text.
        /// </value>
        public string VerticalDefaultFont { get; set; }

        #region Contractors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTextStampInfoArgs" /> class.
        /// </summary>
        public CDtTextStampInfoArgs()
        {
            // Defaults describe an unset stamp: no direction or box type, and OuterSize as
            // Size.Empty rather than a zero size, so IsEmpty tells an unset outer size apart from
            // a real 0×0 one.
            this.Direction = DtTextStampDirection.None;
            this.StampBoxType = StampBoxTypes.None;
            this.OuterSize = Size.Empty;
            this.OffsetAdjustment = CDtOffsetAdjustment.Empty;
            // BlockInfoList has no setter, so this is the only list an instance ever has; Clone
            // fills the new instance's list instead of replacing it.
            this.BlockInfoList = new List<CDtTextStampBlockInfoArgs>();
            this.MinFontSize = 3;
            this.MaxFontSize = 72;
            // MinBorderSize starts as a true 0×0 size, unlike OuterSize above.
            this.MinBorderSize = new Size(0, 0);
            // Null means no center block is chosen; any int, including one past the end of
            // BlockInfoList, is accepted unchecked.
            this.CenterBlockIndex = null;
            this.VerticalDefaultFont = string.Empty;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        internal CDtTextStampInfoArgs Clone()
        {
            // Sizes, the nullable index and the enums are value types and copy by assignment; the
            // font name is an immutable string, so sharing it cannot carry changes across.
            var clone = new CDtTextStampInfoArgs();
            clone.CenterBlockIndex = this.CenterBlockIndex;
            clone.Direction = this.Direction;
            clone.MaxFontSize = this.MaxFontSize;
            clone.MinFontSize = this.MinFontSize;
            clone.MinBorderSize = this.MinBorderSize;
            // The offset adjustment is rebuilt from X and Y so the clone gets its own instance.
            clone.OffsetAdjustment = new CDtOffsetAdjustment(this.OffsetAdjustment.X, this.OffsetAdjustment.Y);
            clone.OuterSize = this.OuterSize;
            clone.StampBoxType = this.StampBoxType;
            clone.VerticalDefaultFont = this.VerticalDefaultFont;
            // Each block is cloned, so editing the clone's blocks leaves this instance's blocks
            // unchanged; the clone's list starts empty from the constructor, so nothing is
            // duplicated.
            foreach (CDtTextStampBlockInfoArgs block in this.BlockInfoList)
            {
                clone.BlockInfoList.Add(block.Clone());
            }

            return clone;
        }

        #endregion Contractors

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Formatted with the current culture, so decimal separators in the sizes and font
            // limits vary by locale.
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(CultureInfo.CurrentCulture, "Direction: {0}", Direction));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "StampBoxType: {0}", StampBoxType));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "OuterSize: {0}", OuterSize));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "OffsetAdjustment: {0}", OffsetAdjustment));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "BlockInfoList: {0}", BlockInfoList));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "MinFontSize: {0}", MinFontSize));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "MaxFontSize: {0}", MaxFontSize));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "MinBorderSize: {0}", MinBorderSize));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "CenterBlockIndex: {0}", CenterBlockIndex));
            sb.Append(string.Format(CultureInfo.CurrentCulture, "VerticalDefaultFont: {0}", VerticalDefaultFont));
            return sb.ToString();
        }
    }
}
