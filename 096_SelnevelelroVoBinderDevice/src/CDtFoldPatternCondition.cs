/*
 * Holds a paper size and a folding value and orders instances by paper size first, then by
 * folding, so these conditions can be sorted or searched with the default comparer. Both fields
 * start at sentinel extremes and are filled in through the public properties. ToString writes an
 * invariant-culture dump of the two values for logging.
 */
using System;

namespace Selnevel.elroVo.Binder.Device
{
    #region CDtFoldPatternCondition

    /// <summary>
    /// Folding pattern conditions
    /// </summary>
    [Serializable()]
    internal class CDtFoldPatternCondition : IComparable<CDtFoldPatternCondition>
    {
        #region Member variables

        /// <summary>
        /// Paper size
        /// </summary>
        private int _paperSize;

        /// <summary>
        /// Folding
        /// </summary>
        private uint _folding;

        #endregion Member variables

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtFoldPatternCondition()
        {
            try
            {
                // int.MinValue marks an unset paper size; since paper size is compared first, an
                // instance with no size set sorts before any instance with a real size.
                this._paperSize = int.MinValue;
                // uint.MaxValue marks an unset folding value, so among instances with the same
                // paper size it sorts after every folding value that has been set.
                this._folding = uint.MaxValue;
            }
            catch (Exception ex)
	        {
                // Logs the exception through the shared module logger, then rethrows it unchanged
                // so the caller still sees the failure.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
	        }
        }

        #endregion Construction/Destruction

        #region IComparable<CDtFoldPatternCondition> メンバ

        /// <summary>
        /// Compare objects
        /// </summary>
        /// <param name="i_other">Instance of comparison an object</param>
        /// <returns>Comparison result</returns>
        public int CompareTo(CDtFoldPatternCondition i_other)
        {
            // The result is always -1, 0 or 1, never a difference; e.g. paper size 9 against 9
            // with folding 2 against 5 ties on size and gives -1 from the folding step.
            int tRetResult = 0;

            // i_other must not be null, because its properties are read without a check; folding
            // is only looked at when the two paper sizes are equal.
            try
            {
                // Paper Size
                if (this._paperSize < i_other.PaperSize)
                {
                    tRetResult = -1;
                }
                else if (this._paperSize > i_other.PaperSize)
                {
                    tRetResult = 1;
                }
                else
                {
                    // Folding
                    if (this._folding < i_other.Folding)
                    {
                        tRetResult =  -1;
                    }
                    else if (this._folding > i_other.Folding)
                    {
                        tRetResult = 1;
                    }
                    else
                    {
                        tRetResult = 0;
                    }
                }
            }
            finally
            {
            }
            return tRetResult;
        }

        #endregion IComparable<CDtFoldPatternCondition> メンバ

        #region Implement of interface

        /// <summary>
        /// To dump
        /// </summary>
        /// <returns>Dump information</returns>
        public override string ToString()
        {
            string tRet = null;

            // Invariant formatting keeps the dump the same on every locale, e.g. "PaperSize: 9
            // Folding: 2 " with a trailing space.
            tRet = string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                                    "PaperSize: {0} Folding: {1} ",
                                    this.PaperSize, this.Folding);
            return tRet;
        }

        #endregion Implement of interface

        #region Public properties

        /// <summary>
        /// Paper size
        /// </summary>
        public int PaperSize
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
        /// Folding
        /// </summary>
        public uint Folding
        {
            get
            {
                return this._folding;
            }
            set
            {
                this._folding = value;
            }
        }

        #endregion Public properties
    }

    #endregion CDtFoldPatternCondition
}
