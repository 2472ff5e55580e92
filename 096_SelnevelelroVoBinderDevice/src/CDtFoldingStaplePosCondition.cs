/*
 * Extends the shared folding condition with a staple position and an eco staple flag, and uses
 * both as tie-breakers after the base ordering. CompareTo runs the base comparison first and only
 * looks at the staple fields when the base reports equality. ToString dumps the paper fields from
 * the base next to the staple fields, using invariant formatting. The fields start as unset
 * markers and are filled in through the properties.
 */
using System;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device
{
    #region CDtFoldingStaplePosCondition

    /// <summary>
    /// Folding staple position condition
    /// </summary>
    [Serializable()]
    internal class CDtFoldingStaplePosCondition : CDtFoldingConditionBase
    {
        #region Member variables
        /// <summary>
        /// Staple position
        /// </summary>
        private uint _staplePos;

        /// <summary>
        /// ECO staple Flag
        /// </summary>
        private bool _isEcoStaple;

        #endregion Member variables

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtFoldingStaplePosCondition()
        {
            try
            {
                // uint.MaxValue marks an unset staple position; when the base fields match, it
                // sorts after every position that has been set.
                this._staplePos = uint.MaxValue;
                // Eco staple is off by default, and false sorts before true in the comparison.
                this._isEcoStaple = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        #endregion Construction/Destruction

        #region IComparable<CDtFoldingStaplePosCondition> メンバ

        /// <summary>
        /// Compare objects
        /// </summary>
        /// <param name="i_other">Instance of comparison an object</param>
        /// <returns>Comparison result</returns>
        public override int CompareTo(object i_other)
        {
            int tRetResult = 0;

            // The base comparison runs outside the try, and its result decides the order whenever
            // it is non-zero; the staple fields only break ties.
            tRetResult = base.CompareTo(i_other);
            try
            {
                // Example with equal base fields: position 2 against 5 gives -1; equal positions
                // with false against true give -1 through bool.CompareTo.
                if (tRetResult == 0)
                {
                    // The cast result is used without a null check, so whenever the base reports
                    // equality the argument has to be this same type.
                    CDtFoldingStaplePosCondition tOther = i_other as CDtFoldingStaplePosCondition;

                    // Staple position
                    if (this._staplePos < tOther.StaplePos)
                    {
                        tRetResult = -1;
                    }
                    else if (this._staplePos > tOther.StaplePos)
                    {
                        tRetResult = 1;
                    }
                    else
                    {
                        // ECO staple flag
                        tRetResult = this._isEcoStaple.CompareTo(tOther.IsEcoStaple);
                    }
                }
            }
            finally
            {
            }
            return tRetResult;
        }

        #endregion IComparable<CDtFoldingStaplePosCondition> メンバ

        #region Implement of interface

        /// <summary>
        /// To dump
        /// </summary>
        /// <returns>Content of object(string)</returns>
        public override string ToString()
        {
            string tRet = null;

            // PaperSize, PaperOrient and BindingLocation come from the base class; invariant
            // formatting keeps the dump independent of the current culture.
            tRet = string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                                    "PaperSize: {0} PaperOrient: {1} BindingLocation: {2} StaplePos: {3} IsEcoStaple: {4}",
                                    this.PaperSize, this.PaperOrient, this.BindingLocation, this.StaplePos, this.IsEcoStaple);

            return tRet;
        }


        /// <summary>
        /// StaplePos
        /// </summary>
        /// <value>Staple position</value>
        public uint StaplePos
        {
            get
            {
                return this._staplePos;
            }
            set
            {
                this._staplePos = value;
            }
        }

        /// <summary>
        /// IsEcoStaple
        /// </summary>
        /// <value>ECO staple Flag</value>
        public bool IsEcoStaple
        {
            get
            {
                return this._isEcoStaple;
            }
            set
            {
                this._isEcoStaple = value;
            }
        }

        #endregion Implement of interface

    }

    #endregion CDtFoldingStaplePosCondition
}
