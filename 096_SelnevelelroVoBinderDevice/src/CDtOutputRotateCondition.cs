/*
 * Pairs a paper size with an output method value, with Equals and GetHashCode over both properties
 * and an invariant-culture dump. Two instances with the same paper size and output method compare
 * equal and hash alike.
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
    /// Output rotate conditions
    /// </summary>
    [Serializable()]
    internal class CDtOutputRotateCondition
    {
        #region  Public properties

        /// <summary>
        /// Paper size
        /// </summary>
        public int PaperSize { get; set; }

        /// <summary>
        /// Output Method
        /// </summary>
        public uint OutputMethod { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtOutputRotateCondition()
        {
            // Initialize valuables
            this.PaperSize = Convert.ToInt32(PaperKind.A4, CultureInfo.InvariantCulture);
            // The defaults are PaperKind.A4, whose value is 9, and output method 0.
            this.OutputMethod = 0;
        }

        /// <summary>
        /// Equality Comparison
        /// </summary>
        /// <returns>Comparison result (true=Equal false=Not Equal)</returns>
        public override bool Equals(object i_comparisonObject)
        {
            bool isEqual = false;
            // Null, or an object of any other type, yields false.
            CDtOutputRotateCondition compRotate = i_comparisonObject as CDtOutputRotateCondition;
            if (compRotate != null)
            {
                isEqual = this.PaperSize.Equals(compRotate.PaperSize) &&
                            this.OutputMethod.Equals(compRotate.OutputMethod);
            }
            return isEqual;
        }

        /// <summary>
        /// Hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Both values hash to their own bits, so the default instance hashes to 9 ^ 0 = 9.
            int hashCode = this.PaperSize.GetHashCode() ^
                           this.OutputMethod.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// To dump
        /// </summary>
        public override string ToString()
        {
            StringBuilder tString = new StringBuilder();

            // The default instance dumps as "PaperSize: 9 OutputMethod: 0 ", with a trailing space
            // after each field.
            tString.AppendFormat(CultureInfo.InvariantCulture, "PaperSize: {0} ", this.PaperSize);
            tString.AppendFormat(CultureInfo.InvariantCulture, "OutputMethod: {0} ", this.OutputMethod);

            return tString.ToString();
        }
    }
}
