using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// HF setting class
    /// </summary>
    public class CDtHFSettings
    {
        #region Fields
        
        /// <summary>
        /// HF operation setup
        /// </summary>
        private int hfOperation;

        /// <summary>
        /// Sampled page size
        /// </summary>
        private Size sampledPageSize;

        /// <summary>
        /// Header for PDF Model HF settings
        /// </summary>
        private CDtHFInfo headerInfo;

        /// <summary>
        /// Footer for PDF Model HF settings
        /// </summary>
        private CDtHFInfo footerInfo;

        /// <summary>
        /// List of Rects associated with Objects in HF
        /// </summary>
        private IList<Rect> sharedHFGroupObjectsInfo;

        /// <summary>
        /// Max page width.
        /// </summary>
        private const double MAX_PAGE_WIDTH = 4535.43;      // 160cm

        /// <summary>
        /// Max page height.
        /// </summary>
        private const double MAX_PAGE_HEIGHT = 4535.43;     // 160cm
        
        /// <summary>
        /// For logger
        /// </summary>
        private const int CLASS_ID = 0xA2;

        /// <summary>
        /// First quarter multiplier
        /// </summary>
        private const double FIRST_QUARTER_MULTIPLIER = 0.25;

        /// <summary>
        /// Last quarter multiplier
        /// </summary>
        private const double LAST_QUARTER_MULTIPLIER = 0.75;

        /// <summary>
        /// HF text object threshold
        /// </summary>
        private const int HF_TEXT_OBJECT_THRESHOLD = 2;

        /// <summary>
        /// This constant is used over hf header/footer to show percentage of confidence value
        /// that a header/footer boundary lies beyond AOI objects extreme boundary.
        /// This threshold boundary is used based on results of analysis from data generated from various documents
        /// Ref.# DARQA-1228
        /// </summary> 
        internal const double HF_OBJECT_BOUND_THRESHOLD = 0.2;
        #endregion

        #region property

        /// <summary>Gets the HF operation</summary>
        public CDtHFOperation HFOperation
        {
            get
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0}", null);
                    // The stored int is cast back unchecked, so a value outside the named members
                    // is returned as is.
                    return (CDtHFOperation)this.hfOperation;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", this.hfOperation);
                }
            }
        }

        /// <summary>Gets the sampled page size</summary>
        public Size SampledPageSize
        {
            get
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0}", null);
                    // Returns a copy of the sampled size; an instance made by the parameterless
                    // constructor reports 0×0.
                    Size pageSize = new Size();
                    if (null != this.sampledPageSize)
                    {
                        pageSize.Height = this.sampledPageSize.Height;
                        pageSize.Width = this.sampledPageSize.Width;
                    }

                    return pageSize;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", this.sampledPageSize);
                }
            }
        }

        /// <summary>Gets the header info</summary>
        public CDtHFInfo HeaderInfo
        {
            get
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0}", null);
                    // Creates an empty info on first read, so this getter never returns null. The
                    // constructor validates through this getter, so a null header passed in is
                    // replaced by an empty info, which then passes as having no objects.
                    if (null == this.headerInfo)
                    {
                        this.headerInfo = new CDtHFInfo();
                    }
                    return this.headerInfo;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", this.headerInfo);
                }
            }
        }

        /// <summary>Gets the footer info</summary>
        public CDtHFInfo FooterInfo
        {
            get
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0}", null);
                    // Same lazy creation as HeaderInfo, with the same effect on a null footer
                    // during validation.
                    if (null == this.footerInfo)
                    {
                        this.footerInfo = new CDtHFInfo();
                    }
                    return this.footerInfo;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", this.footerInfo);
                }
            }
        }

        /// <summary>
        /// Gets the shared hf group objects info.
        /// </summary>
        /// <value>
        /// The shared hf group objects info.
        /// </value>
        public IList<Rect> SharedHFGroupObjectsInfo
        {
            get
            {
                // A null list passed to the constructor is replaced by a new empty list on first
                // read.
                if (this.sharedHFGroupObjectsInfo == null)
                {
                    this.sharedHFGroupObjectsInfo = new List<Rect>();
                }

                return this.sharedHFGroupObjectsInfo;
            }
        }
        #endregion

        #region ctor
        /// <summary>Initializes a new instance of the CDtHFSettings class</summary>
        public CDtHFSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0}", null);
                // HFGroupingActive is the default, so no validation applies and the page size
                // stays 0×0.
                this.hfOperation = (int)CDtHFOperation.HFGroupingActive;
                return;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", this);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtHFSettings"/> class.
        /// </summary>
        /// <param name="sampledPageSize">Size of the sampled page.</param>
        /// <param name="headerInfo">The header information.</param>
        /// <param name="footerInfo">The footer information.</param>
        /// <param name="hfOperation">The hf operation.</param>
        /// <param name="SharedHFObjects">List of Shared HF object</param>
        public CDtHFSettings(
            Size sampledPageSize,
            CDtHFInfo headerInfo,
            CDtHFInfo footerInfo,
            CDtHFOperation hfOperation,
            IList<Rect> SharedHFObjects)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", new object[] { sampledPageSize, headerInfo, footerInfo, hfOperation });

                // Infos and the list are stored by reference, so later changes by the caller show
                // through here.
                this.sampledPageSize = sampledPageSize;
                this.headerInfo = headerInfo;
                this.footerInfo = footerInfo;
                this.hfOperation = (int)hfOperation;
                this.sharedHFGroupObjectsInfo = SharedHFObjects;

                /*  When HF operation is no group header footer ie. no use of HF infos 
                 *  page size,header info footer info validity need not to check */
                if (this.hfOperation != (int)CDtHFOperation.HFGroupingActive)
                {
                    // Each side must lie in (0, 4535.43]; 4535.43 pt is 160 cm at 72 pt per inch.
                    // A size outside that range throws only when the operation is not NoHF; with
                    // NoHF the header and footer checks below still run.
                    if (this.SampledPageSize.Height <= 0 ||
                        this.SampledPageSize.Width <= 0 ||
                        this.SampledPageSize.Height > MAX_PAGE_HEIGHT ||
                        this.SampledPageSize.Width > MAX_PAGE_WIDTH)
                    {
                        if (this.HFOperation != CDtHFOperation.NoHF)
                        {
                            // The message holds only the size text; no parameter name is given.
                            throw new ArgumentException(this.SampledPageSize.ToString());
                        }
                    }

                    // Validating header information validity.
                    if (!this.IsHFInfoValid(this.HeaderInfo, CDtHFBlock.Header))
                    {
                        throw new ArgumentException(this.HeaderInfo.ToString());
                    }

                    // Validating footer information validity.
                    if (!this.IsHFInfoValid(this.FooterInfo, CDtHFBlock.Footer))
                    {
                        throw new ArgumentException(this.FooterInfo.ToString());
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                this.headerInfo = null;
                this.footerInfo = null;
                throw;
            }
            finally
            {
                // Logs this instance on both success and failure.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", this);
            }
        }
        #endregion

        #region Methods

        /// <summary>Is valid HF info</summary>
        /// <param name="hfInfo">HF info.</param>
        /// <param name="hfBlock">HF block.</param>
        /// <returns>Is valid HF info</returns>
        private bool IsHFInfoValid(CDtHFInfo hfInfo, CDtHFBlock hfBlock)
        {
            bool? result = default(bool?);

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().ToString(), "Argument1 = {0} : Argument2 = {1}", new object[] { hfInfo, hfBlock });
                bool isHFInfoValid = false;

                // If HF info is null then no need to check any further.
                if (null == hfInfo)
                {
                    // A null info is valid; from the constructor it never arrives null, because
                    // the getters replace null first.
                    isHFInfoValid = true;
                    return isHFInfoValid;
                }

                // Counts are not range-checked; a negative total matches neither branch and leaves
                // the info invalid.
                int totalHFObjectCount = hfInfo.ImageCount + hfInfo.TextObjectCount + hfInfo.OtherObjectCount;

                /*  Header/Footer object count possible values are
                 *  0                    - No HF objects
                 *  Count more than Zero - Valid number of HF objects. */
                if (0 == totalHFObjectCount)
                {
                    // NO HF objects found; Header/Footer block might have completely moved to second half of page.
                    isHFInfoValid = true;
                }
                else if (totalHFObjectCount > 0)
                {
                    Rect portionRect = new Rect();

                    if (CDtHFBlock.Header == hfBlock)
                    {
                        // Header band is the top quarter of the page. Example: height 842 gives a
                        // band 0 to 210.5. The header is valid when its Top is exactly 0 and its
                        // Bottom is at most 210.5 or within 0.2 of it: 210.6 passes, 210.8 fails.
                        double quarterPageHeight = this.SampledPageSize.Height * FIRST_QUARTER_MULTIPLIER;
                        portionRect = new Rect(0, 0, this.SampledPageSize.Width, quarterPageHeight);

                        // Object coordinates are stored as rectangle, hence top/bottom (width/height) coordinate is investigated for HF.

                        // boundCheckValue - need to check header.bottom is bottom to the   
                        // 1/4th of the page 
                        double boundCheckValue = Math.Abs(hfInfo.ReducedArea.Bottom - portionRect.Bottom);

                        // Checking Top assumes Zero for which need to see if an object exists on the top series
                        // or top most series not inlcuding the margin
                        // Checking whether first coordinate of valid rectangle lies inside higher portion of the page.
                        if ((hfInfo.ReducedArea.Top == portionRect.Top) &&
                            ((hfInfo.ReducedArea.Bottom <= portionRect.Bottom) ||
                            (HF_OBJECT_BOUND_THRESHOLD >= boundCheckValue)))
                        {
                            // True header detected.
                            isHFInfoValid = true;
                        } 
                    }
                    else
                    {
                        // Footer band runs from three quarters of the height to the page bottom.
                        // Example: height 842 gives 631.5 to 842.
                        double quarterPageHeight = (this.SampledPageSize.Height * LAST_QUARTER_MULTIPLIER);
                        double bottomLimitCoordinate = this.SampledPageSize.Height;
                        portionRect = new Rect(0, quarterPageHeight, this.SampledPageSize.Width, bottomLimitCoordinate - quarterPageHeight);

                        // Unlike header, for footer top coordinate need not be zero but value lesser than last 25% of the page.
                        
                        // If there is negative margin in PDF then top coordinate of footer will be less than the threshold.
                        // statement "HF_OBJECT_BOUND_THRESHOLD" is placed to handle the situations.

                        // boundCheckValue - need to see if the top is at least 1/4th of the page height
                        double boundCheckValue = Math.Abs(hfInfo.ReducedArea.Top - portionRect.Top);
                        // In that example Top must be at least 631.5, or less than 0.2 below it:
                        // 631.4 passes, 631.2 fails. The bound is strict here but inclusive in the
                        // header test.
                        if ((hfInfo.ReducedArea.Top >= portionRect.Top) || (HF_OBJECT_BOUND_THRESHOLD > boundCheckValue))
                        {
                            // Bottom must equal the page height exactly, e.g. 842; a footer ending
                            // even slightly above it is invalid.
                            if (hfInfo.ReducedArea.Bottom == portionRect.Bottom)
                            {
                                isHFInfoValid = true;
                            }
                        }
                    }
                }

                // Set only on a normal return, so the end log shows null when an exception is
                // thrown or when the early null return is taken.
                result = isHFInfoValid;
                return isHFInfoValid;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().ToString(), "Return = {0}", result);
            }
        }

        #endregion
    }
}
