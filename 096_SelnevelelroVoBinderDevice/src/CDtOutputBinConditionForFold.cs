using System;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// Binding Information for Fold
    /// </summary>
    internal class CDtOutputBinConditionForFold : CDtOutputBinConditionBase
    {
        #region  Public properties

        /// <summary>
        /// Fold
        /// </summary>
        public uint Fold { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtOutputBinConditionForFold()
        {
            // Fold 0 is the default. The copy constructor keeps this value because it chains to
            // this().
            this.Fold = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_baseData">Base data</param>
        public CDtOutputBinConditionForFold(CDtOutputBinConditionBase i_baseData)
            : this()
        {
            // Only the four base fields are copied from i_baseData. Fold keeps its default of 0.
            this.PaperSize = i_baseData.PaperSize;
            this.PaperOrient = i_baseData.PaperOrient;
            this.BindingLocation = i_baseData.BindingLocation;
            this.OutputOffset = i_baseData.OutputOffset;
        }

        /// <summary>
        /// Equality Comparison
        /// </summary>
        /// <param name="i_comparisonObject">Target object for comparison</param>
        /// <returns>Comparison result (true=Equal false=Not Equal)</returns>
        public override bool Equals(object i_comparisonObject)
        {
            // Fold is checked only when the base fields match. An object of any other type gives
            // false.
            bool isEqual = base.Equals(i_comparisonObject);

            if (isEqual)
            {
                // Convert object
                CDtOutputBinConditionForFold compConditionFolding = i_comparisonObject
                                                                as CDtOutputBinConditionForFold;
                if (compConditionFolding == null)
                {
                    // not equal
                    isEqual = false;
                }
                else
                {
                    isEqual = (this.Fold.Equals(compConditionFolding.Fold));
                }
            }

            return isEqual;
        }

        /// <summary>
        /// Hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // With the default Fold of 0, XOR leaves the base hash unchanged. Equal objects hash
            // the same because Equals compares these same fields.
            return base.GetHashCode() ^ this.Fold.GetHashCode();
        }

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>Converted string</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                "{0} Fold: {1}", base.ToString(), this.Fold);
        }
    }
}
