/*
 * Carries the base output bin condition plus a staple kind, a staple position and a hole punch
 * value, and gives it value semantics. Equals first requires the base fields to match and then all
 * three staple and punch fields; GetHashCode combines the same fields with XOR; ToString appends
 * them to the base dump. The second constructor builds one from any base condition by copying its
 * paper and binding fields and leaving staple and punch at their defaults.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// Binding Information for Staple/Punch
    /// </summary>
    [Serializable()]
    internal class CDtOutputBinConditionForStaplePunch : CDtOutputBinConditionBase
    {
        #region  Public properties

        /// <summary>
        /// Staple
        /// </summary>
        public DtStapleKind Staple
        {
            get;
            set;
        }

        /// <summary>
        /// Staple position
        /// </summary>
        public uint StaplePosition
        {
            get;
            set;
        }

        /// <summary>
        /// Punch
        /// </summary>
        public uint HolePunch
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtOutputBinConditionForStaplePunch()
        {
            // Defaults are staple off, position 7 and punch 0; the copying constructor runs this
            // first through this(), so a converted condition starts with these values.
            this.Staple = DtStapleKind.Off;
            this.StaplePosition = 7;
            this.HolePunch = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_baseData">Base data</param>
        public CDtOutputBinConditionForStaplePunch(CDtOutputBinConditionBase i_baseData)
            : this() {
            // i_baseData must not be null. Only these four base properties are copied, so staple
            // and punch values are not carried over even when the source is already this type.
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
            // The base comparison runs first and the subclass fields are compared only when it
            // reports equality.
            bool isEqual = base.Equals(i_comparisonObject);

            if (isEqual)
            {
                // Convert object
                CDtOutputBinConditionForStaplePunch compStaplePunch = i_comparisonObject as CDtOutputBinConditionForStaplePunch;
                // An object that is null or of another derived type, even one that matches on the
                // base fields, is treated as not equal.
                if (compStaplePunch == null)
                {
                    // not equal
                    isEqual = false;
                }
                else
                {
                    isEqual = (this.Staple.Equals(compStaplePunch.Staple) &&
                                this.StaplePosition.Equals(compStaplePunch.StaplePosition) &&
                                this.HolePunch.Equals(compStaplePunch.HolePunch));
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
            // Combines the base hash with the same three fields that Equals compares, so a change
            // to any of them can change the hash.
            int hashCode = base.GetHashCode() ^
                            this.Staple.GetHashCode()      ^
                            this.StaplePosition.GetHashCode()    ^
                            this.HolePunch.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>Converted string</returns>
        public override string ToString()
        {
            // Formats with the current culture, unlike the invariant dumps in the other condition
            // classes, and appends the three fields after the base text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                "{0} Staple: {1} StaplePosition: {2} HolePunch: {3}", base.ToString(),
                                this.Staple, this.StaplePosition, this.HolePunch);
        }
    }
}
