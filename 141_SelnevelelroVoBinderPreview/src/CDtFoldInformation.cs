/*
 * Builds and holds the description of the fold lines for a preview page: whether the sheet is
 * folded, the axis of the lines, whether fold numbers are drawn, and an ordered list of lines.
 * Each line is a fractional position plus a mountain or valley type. CreateFoldInformation is the
 * entry point. It picks the axis from the paper orientation and dispatches on the fold kind to one
 * private setter, which fills freshly made line objects from the pattern, binding edge and paper
 * side. It then flips every line's type when the back side is asked for and copies the lines into
 * a new instance through AddFoldLine. AddFoldLine stores clones, and the list is exposed only
 * through a read-only wrapper, so entries are added only through AddFoldLine, while Clone and
 * Equals work over the same four pieces of state.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// A new instance is unfolded, with no lines and no direction. Within this class,
    /// CreateFoldInformation and Clone fill in the internal setters and add the lines. The lines
    /// keep the order in which they were added, and Equals depends on that order.
    /// </summary>
    internal class CDtFoldInformation
    {
        /// <summary>
        /// Prefix for the method names passed to the logger's start and end calls.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFoldInformation";

        /// <summary>
        /// CreateFoldInformation sets this to true on every instance it returns. A Z fold that
        /// needs no fold makes that method return null, not an instance with this left false.
        /// </summary>
        public bool IsFold { get; internal set; }

        /// <summary>
        /// Shared axis of all lines in the list. CreateFoldInformation sets Horizon for portrait
        /// paper and Vertical for any other orientation, and None remains only on instances built
        /// directly.
        /// </summary>
        public DtFoldLineDirection FoldLineDirection { get; internal set; }

        /// <summary>
        /// Among the fold kinds, CreateFoldInformation sets this to true only for the C fold.
        /// </summary>
        public bool IsDrawFoldNumber { get; internal set; }

        /// <summary>
        /// Never null after construction. It holds the clones made by AddFoldLine, in the order
        /// added.
        /// </summary>
        private List<CDtFoldLineInformation> _foldLineInformationList;

        public IList<CDtFoldLineInformation> FoldLineInformationList
        {
            get
            {
                // AsReadOnly returns a wrapper over the live list, so later AddFoldLine calls show
                // through it, but callers cannot add or remove entries. The line objects inside
                // still have public setters.
                return this._foldLineInformationList.AsReadOnly();
            }
        }

        public CDtFoldInformation()
        {
            try
            {
                this._foldLineInformationList = new List<CDtFoldLineInformation>();
                this.IsFold = false;
                this.FoldLineDirection = DtFoldLineDirection.None;
                this.IsDrawFoldNumber = false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Makes a deep copy. Each line goes through AddFoldLine, which clones it, so the copy
        /// shares no line objects with this instance. The three flags are copied after the lines.
        /// </summary>
        public CDtFoldInformation Clone()
        {
            CDtFoldInformation retObj = null;
            try
            {
                // The finally block logs the end even if copying throws, passing whatever retObj
                // holds at that point.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "Clone");
                retObj = new CDtFoldInformation();
                if (this._foldLineInformationList != null)
                {
                    foreach (CDtFoldLineInformation foldLineInformation in this._foldLineInformationList)
                    {
                        retObj.AddFoldLine(foldLineInformation);
                    }
                }
                retObj.IsFold = this.IsFold;
                retObj.FoldLineDirection = this.FoldLineDirection;
                retObj.IsDrawFoldNumber = this.IsDrawFoldNumber;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "Clone", "Return = {0}", retObj);
            }

            return retObj;
        }

        /// <summary>
        /// This is an overload, not an override of object.Equals, so it runs only when the argument
        /// is typed as CDtFoldInformation. A null argument gives false. Otherwise the line lists
        /// must match in length, order and content, and then IsFold, FoldLineDirection and
        /// IsDrawFoldNumber are compared, each step running only while the result is still true.
        /// </summary>
        public bool Equals(CDtFoldInformation i_information)
        {
            bool ret = false;

            try
            {
                if (i_information != null)
                {
                    ret = true;
                }

                if (ret)
                {
                    // Both lists null counts as equal, and exactly one null as unequal. After the
                    // constructor, neither list is null.
                    if (this._foldLineInformationList == null)
                    {
                        if (i_information._foldLineInformationList == null)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                    else
                    {
                        if (i_information._foldLineInformationList == null)
                        {
                            ret = false;
                        }
                        else
                        {
                            // SequenceEqual uses the default comparer, which reaches
                            // CDtFoldLineInformation's Equals(object) override, so lines match on
                            // type and exact distance. For example, the same two C-fold lines
                            // added in the opposite order compare unequal.
                            ret = this._foldLineInformationList.SequenceEqual(i_information._foldLineInformationList);
                        }
                    }
                }

                if (ret)
                {
                    ret = this.IsFold.Equals(i_information.IsFold);
                }

                if (ret)
                {
                    ret = this.FoldLineDirection.Equals(i_information.FoldLineDirection);
                }

                if (ret)
                {
                    ret = this.IsDrawFoldNumber.Equals(i_information.IsDrawFoldNumber);
                }
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// The log calls in this class pass these objects as format arguments, for example the
        /// Return value of Clone and CreateFoldInformation.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // object.ToString yields the type's full name.
            sb.AppendFormat(CultureInfo.InvariantCulture, "Base: {0}", base.ToString());
            // The list is formatted with List<T>.ToString, which prints the list's type name, not
            // the lines it holds.
            sb.AppendFormat(CultureInfo.InvariantCulture, " FoldLineInformationList: {0}", this._foldLineInformationList);
            sb.AppendFormat(CultureInfo.InvariantCulture, " IsFold: {0}", this.IsFold);
            sb.AppendFormat(CultureInfo.InvariantCulture, " FoldLineDirection: {0}", this.FoldLineDirection);
            sb.AppendFormat(CultureInfo.InvariantCulture, " IsDrawFoldNumber: {0}", this.IsDrawFoldNumber);

            return sb.ToString();
        }

        /// <summary>
        /// For a null line, this logs the message of an ArgumentNullException and then throws it.
        /// Otherwise it appends a clone, so changes the caller later makes to the passed object do
        /// not reach this instance.
        /// </summary>
        public void AddFoldLine(CDtFoldLineInformation i_foldLineInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "AddFoldLine", "Argument1 = {0}", i_foldLineInformation);
                if (i_foldLineInformation == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_foldLineInformation");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Cloning is what keeps the stored lines apart from the caller's objects.
                CDtFoldLineInformation addMember = i_foldLineInformation.Clone();
                this._foldLineInformationList.Add(addMember);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "AddFoldLine");
            }
        }

        /// <summary>
        /// Returns null, not an instance, when setZFoldLineInformation decides that a Z fold needs
        /// no fold. An unknown fold kind, or a pattern that the chosen setter does not accept,
        /// raises ArgumentException, which is logged and rethrown. The two paper sizes are used
        /// only for the Z fold, and the Z fold ignores i_foldPattern.
        /// </summary>
        public static CDtFoldInformation CreateFoldInformation(DtFolding i_fold, DtFoldPattern i_foldPattern, DtBindingLocation i_bindingLocation, DtPaperOrient i_paperOrient, DtPaperSide i_paperSide, int i_documentPaperSize, int i_targetPaperSize)
        {
            CDtFoldInformation retObj = null;
            try
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "CreateFoldInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_fold, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide, i_documentPaperSize, i_targetPaperSize);

                    // The axis depends only on orientation, not on the fold kind. For example,
                    // Portrait gives Horizon lines, while Landscape or any other value gives
                    // Vertical.
                    DtFoldLineDirection foldLineDirection = DtFoldLineDirection.None;
                    if (i_paperOrient == DtPaperOrient.Portrait)
                    {
                        foldLineDirection = DtFoldLineDirection.Horizon;
                    }
                    else
                    {
                        foldLineDirection = DtFoldLineDirection.Vertical;
                    }

                    // Stays true for every kind except a Z fold for which setZFoldLineInformation
                    // returns false.
                    bool isFold = true;
                    bool isDrawFoldNumber = false;
                    // Lines that the chosen kind does not use stay null and are skipped below. The
                    // two-fold fills one line, the Z, C and outer three-fold fill two, and the
                    // four-fold fills three.
                    CDtFoldLineInformation foldLineInformation1 = null;
                    CDtFoldLineInformation foldLineInformation2 = null;
                    CDtFoldLineInformation foldLineInformation3 = null;

                    switch (i_fold)
                    {
                        case DtFolding.ZFold:
                            foldLineInformation1 = new CDtFoldLineInformation();
                            foldLineInformation2 = new CDtFoldLineInformation();
                            // The only branch whose setter can turn folding off.
                            isFold = setZFoldLineInformation(foldLineInformation1, foldLineInformation2, i_bindingLocation, i_documentPaperSize, i_targetPaperSize, i_paperSide);
                            break;
                        case DtFolding.CFold:
                            isDrawFoldNumber = true;
                            foldLineInformation1 = new CDtFoldLineInformation();
                            foldLineInformation2 = new CDtFoldLineInformation();
                            setCFoldInformation(foldLineInformation1, foldLineInformation2, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide);
                            break;
                        case DtFolding.TwoFold:
                            foldLineInformation1 = new CDtFoldLineInformation();
                            setHalfFoldInformation(foldLineInformation1, i_foldPattern);
                            break;
                        case DtFolding.OuterThreeFold:
                            foldLineInformation1 = new CDtFoldLineInformation();
                            foldLineInformation2 = new CDtFoldLineInformation();
                            setAccordionZFoldInformation(foldLineInformation1, foldLineInformation2, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide);
                            break;
                        case DtFolding.FourFold:
                            foldLineInformation1 = new CDtFoldLineInformation();
                            foldLineInformation2 = new CDtFoldLineInformation();
                            foldLineInformation3 = new CDtFoldLineInformation();
                            setDoubleParallelFoldInformation(foldLineInformation1, foldLineInformation2, foldLineInformation3, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide);
                            break;
                        default:
                            // Any other DtFolding value ends here before any instance is built.
                            throw new ArgumentException("折りの種類が不正です", "i_fold");
                    }

                    // When isFold is false, retObj stays null and the line objects created above
                    // are dropped.
                    if (isFold)
                    {
                        retObj = new CDtFoldInformation();
                        retObj.FoldLineDirection = foldLineDirection;
                        retObj.IsFold = isFold;
                        retObj.IsDrawFoldNumber = isDrawFoldNumber;
                        if (foldLineInformation1 != null)
                        {
                            // On the back side, each line's mountain or valley type is flipped
                            // here, after the setter has already chosen positions for that side.
                            // For example, a C fold with FrontLeft gives two Mountain lines on the
                            // front and two Valley lines on the back.
                            if (i_paperSide == DtPaperSide.Back)
                            {
                                foldLineInformation1.FoldLineType = reverseFoldLineType(foldLineInformation1.FoldLineType);
                            }
                            // Adding the three lines in this fixed order sets the list order that
                            // Equals compares.
                            retObj.AddFoldLine(foldLineInformation1);
                        }
                        if (foldLineInformation2 != null)
                        {
                            if (i_paperSide == DtPaperSide.Back)
                            {
                                foldLineInformation2.FoldLineType = reverseFoldLineType(foldLineInformation2.FoldLineType);
                            }
                            retObj.AddFoldLine(foldLineInformation2);
                        }
                        if (foldLineInformation3 != null)
                        {
                            if (i_paperSide == DtPaperSide.Back)
                            {
                                foldLineInformation3.FoldLineType = reverseFoldLineType(foldLineInformation3.FoldLineType);
                            }
                            retObj.AddFoldLine(foldLineInformation3);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // retObj is cleared so the finally block logs a null return before the
                    // exception propagates.
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    retObj = null;
                    throw;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "CreateFoldInformation", "Return = {0}", retObj);
            }

            return retObj;
        }

        #region private functions

        private static bool setZFoldLineInformation(CDtFoldLineInformation io_foldLineInformation1, CDtFoldLineInformation io_foldLineInformation2, DtBindingLocation i_bindingLocation, int i_documentPaperSize, int i_targetPaperSize, DtPaperSide i_paperSide)
        {
            bool isFold = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFoldInformation.setZFoldLineInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", io_foldLineInformation1, io_foldLineInformation2, i_bindingLocation, i_documentPaperSize, i_targetPaperSize, i_paperSide);

                #region 混載紙＆割当用紙と綴じ冊子の短編側が等倍だった場合には折り無しにする

                // Folding is dropped only for a document size that CDtMixedPaperInformation
                // reports as mixed, when the fixed size ID it returns for the small-paper
                // component equals the target size. A size that is not mixed always folds.
                if (CDtMixedPaperInformation.IsMixedPaper(i_documentPaperSize))
                {
                    int posEqualityPaperSizeID = CDtMixedPaperInformation.GetFixedPaperSizeID(i_documentPaperSize, DtComponentMixedPaper.SmallPaper);
                    if (posEqualityPaperSizeID == i_targetPaperSize)
                    {
                        isFold = false;
                    }
                }

                #endregion

                if (isFold)
                {
                    // For Right or Up binding, the front gives valley 0.5 and mountain 0.75. The
                    // back gives valley 0.5 and mountain 0.25, which CreateFoldInformation then
                    // flips to mountain 0.5 and valley 0.25.
                    if (i_bindingLocation == DtBindingLocation.Right || i_bindingLocation == DtBindingLocation.Up)
                    {
                        io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                        io_foldLineInformation1.LeftTopDistance = 0.5;
                        io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                        if (i_paperSide == DtPaperSide.Back)
                        {
                            io_foldLineInformation2.LeftTopDistance = 0.25;
                        }
                        else
                        {
                            io_foldLineInformation2.LeftTopDistance = 0.75;
                        }
                    }
                    else
                    {
                        io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                        io_foldLineInformation1.LeftTopDistance = 0.5;
                        io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                        if (i_paperSide == DtPaperSide.Back)
                        {
                            io_foldLineInformation2.LeftTopDistance = 0.75;
                        }
                        else
                        {
                            io_foldLineInformation2.LeftTopDistance = 0.25;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFoldInformation.setZFoldLineInformation", "Return = {0}", isFold);
            }

            return isFold;
        }

        /// <summary>
        /// Ｃ三つ折りの折り位置情報を設定
        /// </summary>
        /// <param name="io_foldLineInformation1"></param>
        /// <param name="io_foldLineInformation2"></param>
        /// <param name="i_foldPattern"></param>
        /// <param name="i_bindingLocation"></param>
        /// <param name="i_paperOrient"></param>
        /// <param name="i_paperSide"></param>
        private static void setCFoldInformation(CDtFoldLineInformation io_foldLineInformation1, CDtFoldLineInformation io_foldLineInformation2, DtFoldPattern i_foldPattern, DtBindingLocation i_bindingLocation, DtPaperOrient i_paperOrient, DtPaperSide i_paperSide)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFoldInformation.setCFoldInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", io_foldLineInformation1, io_foldLineInformation2, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide);

                double leftTopDistance_a = 1.0 / 3.0;
                double leftTopDistance_b = 1.0 - leftTopDistance_a;

                // Each pattern gives both lines the same type: Mountain for FrontLeft and
                // FrontRight, Valley for FrontBack and Other. Each pattern also fixes an order of
                // the two positions, and every orientation other than Portrait reverses the order
                // that Portrait uses. Any other pattern throws ArgumentException.
                switch (i_foldPattern)
                {
                    case DtFoldPattern.FrontLeft:
                        io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                        io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_b;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_a;
                        }
                        else
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_a;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_b;
                        }
                        break;
                    case DtFoldPattern.FrontRight:
                        io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                        io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_a;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_b;
                        }
                        else
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_b;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_a;
                        }
                        break;
                    case DtFoldPattern.FrontBack:
                        io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                        io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_a;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_b;
                        }
                        else
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_b;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_a;
                        }
                        break;
                    case DtFoldPattern.Other:
                        io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                        io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;

                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_b;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_a;
                        }
                        else
                        {
                            io_foldLineInformation1.LeftTopDistance = leftTopDistance_a;
                            io_foldLineInformation2.LeftTopDistance = leftTopDistance_b;
                        }
                        break;
                    default:
                        throw new ArgumentException("折りのパターンが不正です", "i_foldPattern");
                }

                if (i_paperSide == DtPaperSide.Back)
                {
                    bool isSwap = false;
                    if (i_paperOrient == DtPaperOrient.Portrait)
                    {
                        if (i_bindingLocation == DtBindingLocation.Left || i_bindingLocation == DtBindingLocation.Right)
                        {
                            isSwap = true;
                        }
                    }
                    else
                    {
                        if (i_bindingLocation == DtBindingLocation.Up || i_bindingLocation == DtBindingLocation.Down)
                        {
                            isSwap = true;
                        }
                    }

                    if (isSwap)
                    {
                        // Only the distances are exchanged, so each line keeps the type chosen
                        // above.
                        double leftTopDiatance = io_foldLineInformation1.LeftTopDistance;
                        io_foldLineInformation1.LeftTopDistance = io_foldLineInformation2.LeftTopDistance;
                        io_foldLineInformation2.LeftTopDistance = leftTopDiatance;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFoldInformation.setCFoldInformation");
            }
        }

        /// <summary>
        /// 中折りの折り位置情報を設定
        /// </summary>
        /// <param name="io_foldLineInformation"></param>
        /// <param name="i_foldPattern"></param>
        private static void setHalfFoldInformation(CDtFoldLineInformation io_foldLineInformation, DtFoldPattern i_foldPattern)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFoldInformation.setHalfFoldInformation", "Argument1 = {0} : Argument2 = {1}", io_foldLineInformation, i_foldPattern);

                // The half fold ignores binding edge, orientation and side. The single line is
                // always at 0.5, and only its type depends on the pattern. Any pattern other than
                // FrontLeft and FrontRight throws ArgumentException. On the back side
                // CreateFoldInformation still reverses the type.
                switch (i_foldPattern)
                {
                    case DtFoldPattern.FrontLeft:
                        io_foldLineInformation.FoldLineType = DtFoldLineType.Mountain;
                        io_foldLineInformation.LeftTopDistance = 0.5;
                        break;
                    case DtFoldPattern.FrontRight:
                        io_foldLineInformation.FoldLineType = DtFoldLineType.Valley;
                        io_foldLineInformation.LeftTopDistance = 0.5;
                        break;
                    default:
                        throw new ArgumentException("折りのパターンが不正です", "i_foldPattern");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFoldInformation.setHalfFoldInformation");
            }
        }

        /// <summary>
        /// アコーディオンＺ折りの折り位置情報を設定
        /// </summary>
        /// <param name="io_foldLineInformation1"></param>
        /// <param name="io_foldLineInformation2"></param>
        /// <param name="i_foldPattern"></param>
        /// <param name="i_bindingLocation"></param>
        /// <param name="i_paperOrient"></param>
        /// <param name="i_paperSide"></param>
        private static void setAccordionZFoldInformation(CDtFoldLineInformation io_foldLineInformation1, CDtFoldLineInformation io_foldLineInformation2, DtFoldPattern i_foldPattern, DtBindingLocation i_bindingLocation, DtPaperOrient i_paperOrient, DtPaperSide i_paperSide)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFoldInformation.setAccordionZFoldInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", io_foldLineInformation1, io_foldLineInformation2, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide);

                double leftTopDistance_a = 1.0 / 3.0;
                double leftTopDistance_b = 1.0 - leftTopDistance_a;

                // Only FrontLeft and FrontRight are accepted, and FrontBack and Other throw
                // ArgumentException. Landscape swaps the two types that Portrait gives, so
                // FrontLeft on portrait matches FrontRight on landscape.
                switch (i_foldPattern)
                {
                    case DtFoldPattern.FrontLeft:
                        io_foldLineInformation1.LeftTopDistance = leftTopDistance_a;
                        io_foldLineInformation2.LeftTopDistance = leftTopDistance_b;
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                        }
                        else
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                        }
                        break;
                    case DtFoldPattern.FrontRight:
                        io_foldLineInformation1.LeftTopDistance = leftTopDistance_a;
                        io_foldLineInformation2.LeftTopDistance = leftTopDistance_b;
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                        }
                        else
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                        }
                        break;
                    default:
                        throw new ArgumentException("折りのパターンが不正です", "i_foldPattern");
                }

                // Uses the same swap condition as the C fold. For example, FrontRight on portrait
                // with Up binding on the back is not swapped, so valley 1/3 and mountain 2/3
                // become mountain 1/3 and valley 2/3 after CreateFoldInformation flips the types.
                if (i_paperSide == DtPaperSide.Back)
                {
                    bool isSwap = false;
                    if (i_paperOrient == DtPaperOrient.Portrait)
                    {
                        if (i_bindingLocation == DtBindingLocation.Left || i_bindingLocation == DtBindingLocation.Right)
                        {
                            isSwap = true;
                        }
                    }
                    else
                    {
                        if (i_bindingLocation == DtBindingLocation.Up || i_bindingLocation == DtBindingLocation.Down)
                        {
                            isSwap = true;
                        }
                    }

                    if (isSwap)
                    {
                        double leftTopDiatance = io_foldLineInformation1.LeftTopDistance;
                        io_foldLineInformation1.LeftTopDistance = io_foldLineInformation2.LeftTopDistance;
                        io_foldLineInformation2.LeftTopDistance = leftTopDiatance;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFoldInformation.setAccordionZFoldInformation");
            }
        }

        /// <summary>
        /// 重ね観音折りの折り位置情報を設定
        /// </summary>
        /// <param name="io_foldLineInformation1"></param>
        /// <param name="io_foldLineInformation2"></param>
        /// <param name="io_foldLineInformation3"></param>
        /// <param name="i_foldPattern"></param>
        /// <param name="i_bindingLocation"></param>
        /// <param name="i_paperOrient"></param>
        /// <param name="i_paperSide"></param>
        private static void setDoubleParallelFoldInformation(CDtFoldLineInformation io_foldLineInformation1, CDtFoldLineInformation io_foldLineInformation2, CDtFoldLineInformation io_foldLineInformation3, DtFoldPattern i_foldPattern, DtBindingLocation i_bindingLocation, DtPaperOrient i_paperOrient, DtPaperSide i_paperSide)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFoldInformation.setDoubleParallelFoldInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", io_foldLineInformation1, io_foldLineInformation2, io_foldLineInformation3, i_foldPattern, i_bindingLocation, i_paperOrient, i_paperSide);
                io_foldLineInformation1.LeftTopDistance = 0.5;
                io_foldLineInformation2.LeftTopDistance = 0.25;
                io_foldLineInformation3.LeftTopDistance = 0.75;

                switch (i_foldPattern)
                {
                    case DtFoldPattern.FrontLeft:
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Valley;
                        }
                        else
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Mountain;
                        }
                        break;
                    case DtFoldPattern.FrontRight:
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Mountain;
                        }
                        else
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Valley;
                        }
                        break;
                    case DtFoldPattern.FrontBack:
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Mountain;
                        }
                        else
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Valley;
                        }
                        break;
                    case DtFoldPattern.Other:
                        if (i_paperOrient == DtPaperOrient.Portrait)
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Mountain;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Valley;
                        }
                        else
                        {
                            io_foldLineInformation1.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation2.FoldLineType = DtFoldLineType.Valley;
                            io_foldLineInformation3.FoldLineType = DtFoldLineType.Mountain;
                        }
                        break;
                    default:
                        throw new ArgumentException("折りのパターンが不正です", "i_foldPattern");
                }

                if (i_paperSide == DtPaperSide.Back)
                {
                    bool isSwap = false;
                    if (i_paperOrient == DtPaperOrient.Portrait)
                    {
                        if (i_bindingLocation == DtBindingLocation.Left || i_bindingLocation == DtBindingLocation.Right)
                        {
                            isSwap = true;
                        }
                    }
                    else
                    {
                        if (i_bindingLocation == DtBindingLocation.Up || i_bindingLocation == DtBindingLocation.Down)
                        {
                            isSwap = true;
                        }
                    }

                    if (isSwap)
                    {
                        double leftTopDiatance = io_foldLineInformation2.LeftTopDistance;
                        io_foldLineInformation2.LeftTopDistance = io_foldLineInformation3.LeftTopDistance;
                        io_foldLineInformation3.LeftTopDistance = leftTopDiatance;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFoldInformation.setDoubleParallelFoldInformation");
            }
        }

        /// <summary>
        /// 折線の山谷反転
        /// </summary>
        /// <param name="i_foldLineType"></param>
        /// <returns></returns>
        private static DtFoldLineType reverseFoldLineType(DtFoldLineType i_foldLineType)
        {
            // Only Mountain maps to Valley, and Valley and None both map to Mountain. Within this
            // class it is applied only to lines whose type a setter has already set.
            DtFoldLineType retFoldLineType = DtFoldLineType.Mountain;
            if (i_foldLineType == DtFoldLineType.Mountain)
            {
                retFoldLineType = DtFoldLineType.Valley;
            }

            return retFoldLineType;
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// CreateFoldInformation always sets Vertical or Horizon on the instances it returns. None
        /// comes only from the constructor.
        /// </summary>
        public enum DtFoldLineDirection
        {
            None = 0,
            Vertical = 1,
            Horizon = 2
        }

        /// <summary>
        /// None marks a line whose type has not been set. Every setter path here that does not
        /// throw replaces it on each line it fills.
        /// </summary>
        public enum DtFoldLineType
        {
            None = 0,
            Valley = 1,
            Mountain = 2
        }

        /// <summary>
        /// One fold line: a position stored in LeftTopDistance as a fraction of the page, and a
        /// mountain or valley type. Equality compares both values, both through the typed Equals
        /// and through the object override that LINQ and collections use.
        /// </summary>
        public class CDtFoldLineInformation
        {
            private const string LOG_CLASS_NAME = "CDtFoldLineInformation";

            /// <summary>
            /// NaN until set. Every value this class assigns is 0.25, 1/3, 0.5, 2/3 or 0.75.
            /// </summary>
            public double LeftTopDistance { get; set; }

            public DtFoldLineType FoldLineType { get; set; }

            public CDtFoldLineInformation()
            {
                try
                {
                    // NaN marks a position that has not been set. Because double.Equals treats NaN
                    // as equal to NaN, two unset lines still compare equal.
                    this.LeftTopDistance = double.NaN;
                    this.FoldLineType = DtFoldLineType.None;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Copies both values into a new object. AddFoldLine relies on this so that the stored
            /// lines stay separate from the caller's objects.
            /// </summary>
            public CDtFoldLineInformation Clone()
            {
                CDtFoldLineInformation retObj = null;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + "Clone");
                    retObj = new CDtFoldLineInformation();
                    retObj.LeftTopDistance = this.LeftTopDistance;
                    retObj.FoldLineType = this.FoldLineType;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + "Clone", "Return = {0}", retObj);
                }

                return retObj;
            }

            /// <summary>
            /// The as cast turns null, or any object that is not a CDtFoldLineInformation, into
            /// null, and the typed overload then returns false. SequenceEqual in
            /// CDtFoldInformation.Equals compares lines through this override.
            /// </summary>
            public override bool Equals(Object obj)
            {
                bool ret = false;
                try
                {
                    CDtFoldLineInformation l_obj = obj as CDtFoldLineInformation;
                    ret = this.Equals(l_obj);
                }
                catch(Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                finally
                {
                }

                return ret;
            }

            /// <summary>
            /// Compares the type first and the distance only if the types match. double.Equals is
            /// exact, so 1.0 / 3.0 matches another 1.0 / 3.0, but a third reached by other
            /// arithmetic may differ in its last bits and compare unequal.
            /// </summary>
            public bool Equals(CDtFoldLineInformation i_foldLineInformation)
            {
                try
                {
                    bool ret = true;

                    if (i_foldLineInformation == null)
                    {
                        ret = false;
                    }
                    else
                    {
                        if (ret)
                        {
                            ret = this.FoldLineType.Equals(i_foldLineInformation.FoldLineType);
                        }

                        if (ret)
                        {
                            ret = this.LeftTopDistance.Equals(i_foldLineInformation.LeftTopDistance);
                        }
                    }

                    return ret;
                }
                catch (Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    throw;
                }
                finally
                {
                }
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

        }

        #endregion
    }
}
