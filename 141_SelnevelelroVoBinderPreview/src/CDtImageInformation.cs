namespace Selnevel.elroVo.Binder.Preview
{
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Preview.DrawFrame;
    using Selnevel.elroVo.DocumentModel.Common;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Represents image information that composite page is to be drawn.
    /// </summary>
    public class CDtImageInformation
    {
        /// <summary>
        /// Class name for use in log
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageInformation";

        /// <summary>
        /// Holds layout information.
        /// </summary>
        private List<CDtLayoutInformation> _layoutInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageInformation"/> class.
        /// </summary>
        public CDtImageInformation()
        {
            // The constructor leaves every reference member except FoldInformation non-null, so
            // Clone can read PrintSettings and both positions directly. FoldInformation alone
            // starts null and is treated as optional by Clone and Equals.
            this._layoutInformation = new List<CDtLayoutInformation>();
            this.PrintSettings = new CDtPreviewPrintSettings();
            this.FirstPosition = new CDtTreePosition();
            this.LastPosition = new CDtTreePosition();
            this.FrameArea = new Rect();
            this.FoldInformation = null;
        }

        /// <summary>
        /// Gets or sets ImageNo
        /// </summary>
        public int ImageNo
        {
            get;
            internal set;
        }
        
        /// <summary>
        /// Gets or sets original image size.
        /// </summary>
        public Size ImageSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets frame area.
        /// </summary>
        public Rect FrameArea
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets print style.
        /// </summary>
        public DtPrintStyle PrintStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets paper side.
        /// </summary>
        public DtPaperSide PaperSide
        {
            get;
            set;
        }

        /// <summary>
        /// Gets layout information collection.
        /// </summary>
        public IList<CDtLayoutInformation> LayoutInformations
        {
            get
            {
                // Returns the backing list itself, not a copy. Layouts added or removed through it
                // are the ones Clone, Equals, ChangeScale and GetOriginalImageSize work on.
                return this._layoutInformation;
            }
        }

        /// <summary>
        /// Gets or sets print settings.
        /// </summary>
        internal CDtPreviewPrintSettings PrintSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets paper orient.
        /// </summary>
        internal DtPaperOrient PaperOrient
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets image type.
        /// </summary>
        public DtImageType ImageType { get; set; }

        /// <summary>
        /// Gets or sets page size.
        /// </summary>
        internal int PaperSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets paper color.
        /// </summary>
        internal Color PaperColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets scale.
        /// </summary>
        internal double Scale
        {
            get;
            set;
        }

        /// <summary>
        /// The image size which does not include the margin of image held by "OriginalImageSize"
        /// </summary>
        internal Size OriginalImageSizeWithoutFrame
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the first composition place in this image.
        /// </summary>
        public CDtCompositionPlace FirstPosition
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the last composition place in this image. 
        /// </summary>
        public CDtCompositionPlace LastPosition
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is subset staple.
        /// </summary>
        public bool IsSubsetStaple
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a subset staple index.
        /// </summary>
        public int SubsetStapleIndex
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the fold information.
        /// </summary>
        internal CDtFoldInformation FoldInformation
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a new CDtImageInformation object of the input object which changed scale.
        /// </summary>
        /// <param name="i_information">CDtImageInformation object to be cloned</param>
        /// <param name="i_scale">The scale for retrun value.</param>
        /// <returns>Cloned copy of this instance.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Argument was Null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// i_scaleArgument was less than or equal to zero.
        /// </exception>
        public static CDtImageInformation ChangeScale(CDtImageInformation i_information, double i_scale)
        {
            // Scales a copy and leaves the argument untouched. Clone also copies Scale, so when
            // i_scale already equals the argument's Scale the copy comes back unscaled and
            // identical to it.
            CDtImageInformation returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_information);
                if (null == i_information)
                {
                    ArgumentNullException ane = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", ane.Message);
                    throw ane;
                }

                if (i_scale <= 0)
                {
                    ArgumentOutOfRangeException ane = new ArgumentOutOfRangeException("i_scale");
                    CDtDefines.LOGGER.LogError("{0}", ane.Message);
                    throw ane;
                }

                //Simple temporary object
                returnValue = i_information.Clone();
                // Passing true rescales every layout as well, and through them their pages and
                // adorners.
                returnValue.ChangeScale(i_scale, true);
            }
            finally
            {
                // Logged on every exit. returnValue is still null here when validation or scaling
                // threw.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a new CDtImageInformation object which holds exactly equal informations
        /// to this instance but different object.
        /// </summary>
        /// <returns>Cloned copy of this instance.</returns>
        public CDtImageInformation Clone()
        {
            // Deep copy: layouts, PrintSettings and FoldInformation are cloned, and both positions
            // are rebuilt from their indices. Rescaling or editing the copy therefore leaves this
            // instance's layouts and settings as they were.
            CDtImageInformation copyObject = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                copyObject = new CDtImageInformation();

                int count = this._layoutInformation.Count;
                for (int i = 0; i < count; i++)
                {
                    copyObject._layoutInformation.Add(this._layoutInformation[i].Clone());
                }

                copyObject.ImageNo = this.ImageNo;
                copyObject.ImageSize = this.ImageSize;
                copyObject.FrameArea = this.FrameArea;
                copyObject.ImageType = this.ImageType;
                copyObject.OriginalImageSizeWithoutFrame = this.OriginalImageSizeWithoutFrame;
                copyObject.PaperColor = this.PaperColor;
                copyObject.PaperOrient = this.PaperOrient;
                copyObject.PaperSide = this.PaperSide;
                copyObject.PaperSize = this.PaperSize;
                copyObject.PrintSettings = this.PrintSettings.Clone();
                copyObject.PrintStyle = this.PrintStyle;
                copyObject.Scale = this.Scale;

                // Built anew from ChapterIndex and PageIndex rather than assigned, so the copy
                // holds its own position objects.
                copyObject.FirstPosition = new CDtTreePosition(this.FirstPosition.ChapterIndex, this.FirstPosition.PageIndex);
                copyObject.LastPosition = new CDtTreePosition(this.LastPosition.ChapterIndex, this.LastPosition.PageIndex);
                copyObject.IsSubsetStaple = this.IsSubsetStaple;
                copyObject.SubsetStapleIndex = this.SubsetStapleIndex;
                // FoldInformation is optional; a null value is carried over as null rather than
                // cloned.
                if (null != this.FoldInformation)
                {
                    copyObject.FoldInformation = this.FoldInformation.Clone();
                }
                else
                {
                    copyObject.FoldInformation = null;
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the caller gets the original exception and no partially
                // built copy.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Clone", "Return = {0}", copyObject);
            }

            return copyObject;
        }

        /// <summary>
        /// Change scale.
        /// The object is changed into the object which you want to change the scale.
        /// There is not need to call this method except using CDtImageInformation.ChangeScale.
        /// </summary>
        /// <param name="i_scale">The scale you want.</param>
        /// <returns>true: Changed,false : Not changed</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// i_scale's value is less than or equal to zero.
        /// </exception>
        public bool ChangeScale(double i_scale)
        {
            // Validates here too, so a non-positive scale is logged under this overload before
            // delegating. Child information is always rescaled from this entry point.
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_scale);
                if (i_scale <= 0)
                {
                    ArgumentOutOfRangeException ane = new ArgumentOutOfRangeException("i_scale");
                    CDtDefines.LOGGER.LogError("{0}", ane.Message);
                    throw ane;
                }

                returnValue = this.ChangeScale(i_scale, true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Change scale.
        /// The object is changed into the object which you want to change the scale.
        /// There is not need to call this method except using CDtImageInformation.ChangeScale.
        /// </summary>
        /// <param name="i_scale">The scale you want.</param>
        /// <param name="i_changesChildInformation">Whether the child information is changed or not.</param>
        /// <returns>true: Changed,false : Not changed</returns>
        internal bool ChangeScale(double i_scale, bool i_changesChildInformation)
        {
            // Everything is recomputed from OriginalImageSizeWithoutFrame and the layouts'
            // original rectangles, never from the current scaled values. Successive calls
            // therefore do not compound: scale 2 followed by 0.5 ends at half the original size,
            // not at the original size.
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0} : Argument2 = {1}", i_scale, i_changesChildInformation);
                if (i_scale <= 0)
                {
                    ArgumentOutOfRangeException ane = new ArgumentOutOfRangeException("i_scale");
                    CDtDefines.LOGGER.LogError("{0}", ane.Message);
                    throw ane;
                }

                // Exact double comparison. A scale equal to the current one returns false and
                // recomputes nothing. A new instance has Scale 0 and i_scale is always above 0, so
                // the first call always recomputes.
                if (false == this.Scale.Equals(i_scale))
                {
                    returnValue = true;
                }

                if (returnValue == true)
                {
                    ////Changes the scale of every layout.
                    int count = 0;
                    // Layouts are rescaled first, then ImageSize, then the creator helpers. The
                    // helpers receive this instance, so whatever they read from it is already at
                    // the new scale. With false, only the image-level values change and the
                    // layouts keep their previous scale.
                    if (i_changesChildInformation)
                    {
                        count = this.LayoutInformations.Count;
                        for (int i = 0; i < count; i++)
                        {
                            this.LayoutInformations[i].ChangeScale(i_scale, true);
                        }
                    }
                    
                    ////Change ImageSize
                    double iw = this.OriginalImageSizeWithoutFrame.Width * i_scale;
                    double ih = this.OriginalImageSizeWithoutFrame.Height * i_scale;
                    this.ImageSize = new Size(iw, ih);

                    CDtImageInformationCreator.SetFrameOffset(this, i_scale);
                    CDtImageInformationCreator.SetFrameAreaInformation(this);
                    CDtImageInformationCreator.SetImageDivisionArea(this);

                    // Set last. If a step above throws, Scale keeps its old value, so a later call
                    // with the same scale is not skipped by the equality check, even though
                    // layouts or ImageSize may already have changed.
                    this.Scale = i_scale;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Get the image original size
        /// </summary>
        /// <returns>The image original size</returns>
        public Size GetOriginalImageSize()
        {
            // Needs at least one layout; with an empty LayoutInformations the index below throws
            // ArgumentOutOfRangeException. Size.Empty only appears in the end log when a step
            // throws.
            Size originalImageSizeValues = Size.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetOriginalImageSize");

                //Generating the frame calculation data.
                CDtThicknessCalculationData thiknessData = CDtThicknessCalculationData.CreateFrom(this);
                // The thickness is taken at scale 1 from the first layout's unscaled rectangle, so
                // the result does not depend on the current zoom.
                thiknessData.LayoutedPageSize = this.LayoutInformations[0].OriginalRectangle.Size;
                thiknessData.Scale = 1;

                //Get the frame drawer
                IDtFrameDrawer framedrawer = CDtFrameDrawerInstanceFactory.Create(this, thiknessData.Scale);

                //Get the frame thickness.
                Thickness frameThickness = framedrawer.GetFrameThickness(thiknessData);

                //Generating the Official Image Size.
                Size originalImageSize = this.OriginalImageSizeWithoutFrame;
                // Size is a value type, so this widens a local copy and leaves
                // OriginalImageSizeWithoutFrame unchanged. Example: 600 x 800 with a thickness of
                // 10 on every side gives 620 x 820.
                originalImageSize.Width += frameThickness.Left + frameThickness.Right;
                originalImageSize.Height += frameThickness.Top + frameThickness.Bottom;

                originalImageSizeValues = originalImageSize;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetOriginalImageSize", "Return = {0}", originalImageSizeValues);
            }

            return originalImageSizeValues;
        }

        /// <summary>
        /// Get the image original size which does not include the margin of image held by "OriginalImageSize"
        /// </summary>
        /// <returns>The image original size</returns>
        public Size GetOriginalImageSizeWithoutFrame()
        {
            return this.OriginalImageSizeWithoutFrame;
        }

        /// <summary>
        /// Determine whether two objects are same or not.
        /// </summary>
        /// <param name="i_information">Argument object</param>
        /// <returns>
        /// true : The specified object is same as this.
        /// false : The specified object isn't same as this.
        /// </returns>
        public bool Equals(CDtImageInformation i_information)
        {
            // Compares every stored value, Scale included, and stops at the first difference. Two
            // copies of the same data at different zoom levels are therefore not equal.
            bool isEqual = true;
            try
            {
                if (null == i_information)
                {
                    isEqual = false;
                }
                else
                {
                    if (isEqual)
                    {
                        isEqual = (this.ImageNo.Equals(i_information.ImageNo));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.ImageSize.Equals(i_information.ImageSize));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.FrameArea.Equals(i_information.FrameArea));
                    }

                    if (isEqual)
                    {
                        isEqual = this.PrintStyle.Equals(i_information.PrintStyle);
                    }

                    if (isEqual)
                    {
                        isEqual = (this.PaperSide.Equals(i_information.PaperSide));
                    }

                    if (isEqual)
                    {
                        isEqual = this.PaperOrient.Equals(i_information.PaperOrient);
                    }

                    if (isEqual)
                    {
                        // PrintSettings can be set to null through its internal setter; two nulls
                        // count as equal.
                        if (this.PrintSettings != null)
                        {
                            isEqual = this.PrintSettings.Equals(i_information.PrintSettings);
                        }
                        else
                        {
                            if (i_information.PrintSettings != null)
                            {
                                isEqual = false;
                            }
                            else
                            {
                                isEqual = true;
                            }
                        }
                    }

                    if (isEqual)
                    {
                        isEqual = this.ImageType.Equals(i_information.ImageType);
                    }

                    if (isEqual)
                    {
                        isEqual = this.PaperSize.Equals(i_information.PaperSize);
                    }

                    if (isEqual)
                    {
                        isEqual = this.PaperColor.Equals(i_information.PaperColor);
                    }

                    if (isEqual)
                    {
                        // Exact double comparison, so scales that differ only by rounding compare
                        // unequal.
                        isEqual = this.Scale.Equals(i_information.Scale);
                    }

                    if (isEqual)
                    {
                        isEqual = (this.OriginalImageSizeWithoutFrame.Equals(i_information.OriginalImageSizeWithoutFrame));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.FirstPosition.Equals(i_information.FirstPosition));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.LastPosition.Equals(i_information.LastPosition));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.IsSubsetStaple.Equals(i_information.IsSubsetStaple));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.SubsetStapleIndex.Equals(i_information.SubsetStapleIndex));
                    }

                    if (isEqual)
                    {
                        // SequenceEqual calls CDtLayoutInformation.Equals element by element, so
                        // both count and order must match.
                        isEqual = this.LayoutInformations.SequenceEqual(i_information.LayoutInformations);
                    }

                    if (isEqual)
                    {
                        // Null on both sides counts as equal; null on one side only does not.
                        if (this.FoldInformation != null)
                        {
                            isEqual = (this.FoldInformation.Equals(i_information.FoldInformation));
                        }
                        else
                        {
                            if (i_information.FoldInformation != null)
                            {
                                isEqual = false;
                            }
                            else
                            {
                                isEqual = true;
                            }
                        }
                    }
                }

                return isEqual;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determine whether two objects are same or not.
        /// </summary>
        /// <param name="obj">Argument object</param>
        /// <returns>
        /// true : The specified object is same as this.
        /// false : The specified object isn't same as this.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            try
            {
                // Any other type, or null, becomes null here and so compares unequal.
                CDtImageInformation info = obj as CDtImageInformation;
                isEqual = this.Equals(info);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }

            return isEqual;
        }

        /// <summary>
        /// Returns hash code of this object.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // Reference-based, so it does not follow Equals. Two instances that Equals reports
            // equal generally hash differently, and hash-based collections match only the same
            // instance.
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns string expression of this object.
        /// </summary>
        /// <returns>String expression.</returns>
        public override string ToString()
        {
            // LayoutInformations prints as the list's type name, not its items. PrintSettings,
            // PaperOrient, PaperSize, PaperColor, Scale and OriginalImageSizeWithoutFrame are left
            // out of the text.
            return string.Format(
                CultureInfo.CurrentCulture,
                "ImageSize : {0} FrameArea : {1} PrintStyle : {2} PaperSide : {3} LayoutInformations : {4} "
                + "ImageType : {5} ImageNo : {6} FirstPosition : {7} LastPosition : {8} IsSubsetStaple : {9} SubsetStapleIndex : {10} FoldInformation : {11} ",
                this.ImageSize,
                this.FrameArea,
                this.PrintStyle,
                this.PaperSide,
                this.LayoutInformations,
                this.ImageType,
                this.ImageNo,
                this.FirstPosition,
                this.LastPosition,
                this.IsSubsetStaple,
                this.SubsetStapleIndex,
                this.FoldInformation);
        }
    }
}
