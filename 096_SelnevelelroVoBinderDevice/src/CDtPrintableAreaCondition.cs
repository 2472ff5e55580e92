/*
 * Pairs a System.Drawing.Printing.PaperSize with an orientation and orders such keys. CompareTo
 * sorts custom sizes before standard ones, orders standard sizes by RawKind and custom sizes by
 * width and then height, and breaks ties by orientation. The paper size starts as null and has to
 * be assigned on both sides before any comparison.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    using Selnevel.elroVo.Binder.Common;

    #region CDtPrintableAreaCondition

    /// <summary>
    /// Printable area conditions
    /// </summary>
    [Serializable()]
    internal class CDtPrintableAreaCondition : IComparable<CDtPrintableAreaCondition>
    {
        #region Member variables

        /// <summary>
        /// Paper size
        /// </summary>
        private PaperSize _paperSize;

        /// <summary>
        /// Orientation
        /// </summary>
        private short _orientation;

        #endregion Member variables

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPrintableAreaCondition()
        {
            try
            {
                // Left null here; CompareTo reads Kind on both paper sizes, so comparing before
                // PaperSize is set on either side throws NullReferenceException.
                this._paperSize = null;
                // Orientation defaults to the numeric value of the Portrait member of
                // DtDmPaperOrient, converted to short.
                this._orientation = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
            }
            finally
            {
            }
        }

        #endregion constructor

        #region IComparable<CDtPrintableAreaCondition> member

        /// <summary>
        /// Compare objects
        /// </summary>
        /// <param name="i_other">Instance of comparison an object</param>
        /// <returns>Comparison result</returns>
        public int CompareTo(CDtPrintableAreaCondition i_other)
        {
            // The result can be any signed difference, not only -1, 0 or 1, so only its sign
            // carries meaning; e.g. RawKind 9 against RawKind 11 gives -2.
            int tRetResult = 0;

            try
            {
                // Paper size
                if (this._paperSize.Kind != PaperKind.Custom)
                {
                    if (i_other.PaperSize.Kind != PaperKind.Custom)
                    {
                        // checked makes any overflow in the subtraction throw OverflowException
                        // instead of wrapping around.
                        tRetResult = checked(this._paperSize.RawKind - i_other.PaperSize.RawKind);
                    }
                    else
                    {
                        // A standard size counts as greater than a custom one, so custom sizes
                        // sort first.
                        tRetResult = 1;
                    }
                }
                else
                {
                    if (i_other.PaperSize.Kind != PaperKind.Custom)
                    {
                        tRetResult = -1;
                    }
                    else
                    {
                        // Two custom sizes are compared by width, then by height, in hundredths of
                        // an inch; e.g. 850x1100 against 850x1400 gives 0 for width and then -300.
                        tRetResult = checked(this._paperSize.Width - i_other.PaperSize.Width);
                        if (0 == tRetResult)
                        {
                            tRetResult = checked(this._paperSize.Height - i_other.PaperSize.Height);
                        }
                    }
                }

                // Orientation
                if (0 == tRetResult)
                {
                    // Orientation is reached only when the paper sizes tie; both shorts are
                    // widened to int, so this difference cannot overflow.
                    tRetResult = checked(this._orientation - i_other.Orientation); ;
                }
            }
            finally
            {
            }
            return tRetResult;
        }

        #endregion IComparable<CDtPrintableAreaCondition> member

        #region Implement of interface

        /// <summary>
        /// To dump
        /// </summary>
        /// <returns>Content of object(string)</returns>
        public override string ToString()
        {
            string tRet = null;

            // Formats with the current culture; a null PaperSize prints as empty text.
            tRet = string.Format(CultureInfo.CurrentCulture,
                                "PaperSize : {0} Orientation : {1}",
                                this.PaperSize, this.Orientation);
            return tRet;
        }

        #endregion Implement of interface

        #region Public properties

        /// <summary>
        /// PaperSize
        /// </summary>
        /// <value>Paper size</value>
        public PaperSize PaperSize
        {
            get
            {
                return this._paperSize;
            }
            set
            {
                this._paperSize = value;
            }
        }

        /// <summary>
        /// Orientation
        /// </summary>
        /// <value>Orientation</value>
        public short Orientation
        {
            get
            {
                return this._orientation;
            }
            set
            {
                this._orientation = value;
            }
        }

        #endregion Public properties
    }
    #endregion CDtPrintableAreaCondition
}
