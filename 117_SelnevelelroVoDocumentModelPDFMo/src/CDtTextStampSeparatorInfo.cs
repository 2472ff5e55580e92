using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Text stamp separator information class
    /// </summary>
    public class CDtTextStampSeparatorInfo
    {
        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        /// <value>The start.</value>
        public Point Start { get; set; }

        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        /// <value>The end.</value>
        public Point End { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTextStampSeparatorInfo" /> class.
        /// </summary>
        public CDtTextStampSeparatorInfo()
        {
            // Point is a struct, so both ends start at (0,0), giving a zero-length separator at
            // the origin.
            this.Start = new Point();
            this.End = new Point();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTextStampSeparatorInfo" /> class.
        /// </summary>
        /// <param name="i_start">The i_start.</param>
        /// <param name="i_end">The i_end.</param>
        public CDtTextStampSeparatorInfo(Point i_start, Point i_end)
        {
            // Points are copied in by value; later changes to the caller's variables do not move
            // this separator.
            this.Start = i_start;
            this.End = i_end;
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // object.ToString() yields the full type name, which heads the output.
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Start: {0}", Start);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", End: {0}", End);
            return sb.ToString();
        }
    }
}
