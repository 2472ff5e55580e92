/*
 * Describes the conditions for offset output as four numeric settings: paper size, print style,
 * staple and mixed paper. Equals and GetHashCode both use all four properties, so two instances
 * with the same four values compare equal and hash alike. ToString gives an invariant-culture dump
 * for logging.
 */
using System;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;
using System.Drawing.Printing;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// Output offset conditions
    /// </summary>
    [Serializable()]
    internal class CDtOutputOffsetCondition
    {
        #region  Public properties

        /// <summary>
        /// Paper size
        /// </summary>
        public int PaperSize
        {
            get;
            set;
        }

        /// <summary>
        /// PrintStyle
        /// </summary>
        public int PrintStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Staple
        /// </summary>
        public int Staple
        {
            get;
            set;
        }

        /// <summary>
        /// Mixed paper
        /// </summary>
        public uint MixedPaper
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtOutputOffsetCondition()
            {
                // Initialize valuables
                this.PaperSize = Convert.ToInt32(PaperKind.A4, CultureInfo.InvariantCulture);
                // Convert.ToInt32(true) is 1, so print style and staple both default to 1; the
                // paper size above defaults to PaperKind.A4, whose value is 9.
                this.PrintStyle = Convert.ToInt32(true);
                this.Staple = Convert.ToInt32(true);
                this.MixedPaper = 0;
            }

        /// <summary>
        /// Equality Comparison
        /// </summary>
        /// <returns>Comparison result (true=Equal false=Not Equal)</returns>
        public override bool Equals(object i_comparisonObject)
        {
            bool isEqual = false;
            // Null, or an object of any other type, compares as not equal.
            CDtOutputOffsetCondition compMixed = i_comparisonObject as CDtOutputOffsetCondition;
            if (compMixed != null)
            {
                isEqual = (this.PaperSize.Equals(compMixed.PaperSize) &&
                            this.PrintStyle.Equals(compMixed.PrintStyle) &&
                            this.Staple.Equals(compMixed.Staple) &&
                            this.MixedPaper.Equals(compMixed.MixedPaper));
            }

             return isEqual;
        }
        /// <summary>
        /// Hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // int.GetHashCode returns the value itself and uint returns its bits as an int, so the
            // default instance hashes to 9 ^ 1 ^ 1 ^ 0 = 9. Swapping the print style and staple
            // values gives the same hash, but Equals still tells such instances apart.
            int hashCode =  this.PaperSize.GetHashCode() ^
                            this.PrintStyle.GetHashCode() ^
                            this.Staple.GetHashCode() ^
                            this.MixedPaper.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// To dump
        /// </summary>
        public override string ToString()
        {
            // Each field is appended with a trailing space in the invariant culture; the default
            // instance dumps as "PaperSize: 9 PrintStyle: 1 Staple: 1 MixedPaper: 0 ".
            StringBuilder tString = new StringBuilder();

            tString.AppendFormat(CultureInfo.InvariantCulture, "PaperSize: {0} ", this.PaperSize);
            tString.AppendFormat(CultureInfo.InvariantCulture, "PrintStyle: {0} ", this.PrintStyle);
            tString.AppendFormat(CultureInfo.InvariantCulture, "Staple: {0} ", this.Staple);
            tString.AppendFormat(CultureInfo.InvariantCulture, "MixedPaper: {0} ", this.MixedPaper);

            return tString.ToString();
        }
    }
}
