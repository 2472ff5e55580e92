namespace Selnevel.elroVo.Binder.Preview
{
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Represents layout information that page will be drawed.
    /// </summary>
    public class CDtLayoutInformation
    {
        /// <summary>
        /// Class name for use in log
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtLayoutInformation";

        /// <summary>
        /// Holds page information.
        /// </summary>
        private List<CDtPageInformation> _pageInformations;

        /// <summary>
        /// Initializes a new instance of the CDtLayoutInformation class.
        /// </summary>
        public CDtLayoutInformation()
        {
            // Positions start non-null so Clone can read their indices without checks. Both lists
            // start empty and are never replaced, since AdornerInformations is only assigned here.
            this._pageInformations = new List<CDtPageInformation>();
            this.AdornerInformations = new List<CDtAdorner>();
            this.FirstPosition = new CDtCompositionPlace();
            this.LastPosition = new CDtCompositionPlace();
        }

        /// <summary>
        /// Gets or sets layout rectangle.
        /// </summary>
        public Rect Rectangle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets page information collection.
        /// </summary>
        public IList<CDtPageInformation> PageInformations
        {
            get
            {
                // Returns the backing list itself. Pages added through it are cloned, compared and
                // rescaled together with this layout.
                return this._pageInformations;
            }
        }

        /// <summary>
        /// Gets adorner information collection.
        /// </summary>
        internal IList<CDtAdorner> AdornerInformations
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets side type.
        /// </summary>
        public DtSideType SideType
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets side color.
        /// </summary>
        internal Color SideColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets scaled original layouted size.
        /// </summary>
        internal Rect ScaledOriginalLayoutedArea
        {
            // Only ChangeScale and Clone write this value. It is the scaled counterpart of
            // OriginalLayoutedArea.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets original layout rectangle.
        /// </summary>
        internal Rect OriginalRectangle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets original layouted area.
        /// </summary>
        internal Rect OriginalLayoutedArea
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets division x coordinate.
        /// </summary>
        internal int DivisionX
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets division y coordinate.
        /// </summary>
        internal int DivisionY
        {
            get;
            set;
        }

        /// <summary>
        /// Gets ImageDivisionArea.
        /// </summary>
        public Rect ImageDivisionArea
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets layout.
        /// </summary>
        public DtPageLayout Layout
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the layout order.
        /// </summary>
        public DtPageLayoutOrder LayoutOrder
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the number of pages which can be layouted
        /// </summary>
        public int LayoutablePageNo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the color mode.
        /// </summary>
        public DtColorMode ColorMode
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the first composition place in this layout.
        /// </summary>
        public CDtCompositionPlace FirstPosition
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets the last composition place in this layout. 
        /// </summary>
        public CDtCompositionPlace LastPosition
        {
            get;
            internal set;
        }

        //~ Methods .................................................................

        /// <summary>
        /// Returns a copy of what this object is.
        /// </summary>
        /// <returns>Cloned copy of this instance.</returns>
        internal CDtLayoutInformation Clone()
        {
            // Deep copy: pages and adorners are cloned one by one and both positions are rebuilt
            // from their indices, so the copy shares no list or position object with this
            // instance. Rect, Color and enum values copy by value.
            CDtLayoutInformation copyObject = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                copyObject = new CDtLayoutInformation();

                int count = this._pageInformations.Count;
                for (int i = 0; i < count; i++)
                {
                    copyObject._pageInformations.Add(this._pageInformations[i].Clone());
                }

                count = this.AdornerInformations.Count;
                for (int i = 0; i < count; i++)
                {
                    copyObject.AdornerInformations.Add(this.AdornerInformations[i].Clone());
                }

                copyObject.OriginalLayoutedArea = this.OriginalLayoutedArea;
                copyObject.OriginalRectangle = this.OriginalRectangle;
                copyObject.Rectangle = this.Rectangle;
                copyObject.ScaledOriginalLayoutedArea = this.ScaledOriginalLayoutedArea;
                copyObject.SideColor = this.SideColor;
                copyObject.SideType = this.SideType;

                copyObject.DivisionX = this.DivisionX;
                copyObject.DivisionY = this.DivisionY;
                copyObject.Layout = this.Layout;
                copyObject.LayoutOrder = this.LayoutOrder;
                copyObject.LayoutablePageNo = this.LayoutablePageNo;
                copyObject.ColorMode = this.ColorMode;
                copyObject.ImageDivisionArea = this.ImageDivisionArea;
                // New objects built from ChapterIndex and PageIndex, so changing a position on the
                // copy leaves this instance alone.
                copyObject.FirstPosition = new CDtCompositionPlace(this.FirstPosition.ChapterIndex, this.FirstPosition.PageIndex);
                copyObject.LastPosition = new CDtCompositionPlace(this.LastPosition.ChapterIndex, this.LastPosition.PageIndex);
            }
            catch (Exception ex)
            {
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
        /// It's not change own scale value, but it's change all other value.
        /// </summary>
        /// <param name="i_scale">The scale you want.</param>
        /// <param name="i_changesChildInformation">Whether the child information is changed or not.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">i_scale is less than or equal to zero.</exception>
        internal void ChangeScale(double i_scale, bool i_changesChildInformation)
        {
            // Own rectangles are always derived from OriginalRectangle and OriginalLayoutedArea,
            // which this method never writes. Repeated calls therefore do not compound, and no
            // scale value is kept here. DivisionX, DivisionY and ImageDivisionArea are left as
            // they are.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0} : Argument2 = {1}", i_scale, i_changesChildInformation);

                if (i_scale <= 0)
                {
                    ArgumentOutOfRangeException ane = new ArgumentOutOfRangeException("i_scale");
                    CDtDefines.LOGGER.LogError("{0}", ane.Message);
                    throw ane;
                }

                //Change OriginalRectangle.
                double x = this.OriginalRectangle.X * i_scale;
                double y = this.OriginalRectangle.Y * i_scale;
                double width = this.OriginalRectangle.Width * i_scale;
                double height = this.OriginalRectangle.Height * i_scale;
                Rect originalRect = new Rect(x, y, width, height);

                //Change OriginalLayoutedArea.
                double x2 = this.OriginalLayoutedArea.X * i_scale;
                double y2 = this.OriginalLayoutedArea.Y * i_scale;
                double width2 = this.OriginalLayoutedArea.Width * i_scale;
                double height2 = this.OriginalLayoutedArea.Height * i_scale;
                Rect originalLayoutedArea = new Rect(x2, y2, width2, height2);

                // Assigned only after both rectangles are built, so a throw above leaves both
                // properties as they were.
                this.Rectangle = originalRect;
                this.ScaledOriginalLayoutedArea = originalLayoutedArea;

                // Pages and adorners hold their own rectangles and are scaled by the same factor.
                // With false, they keep their previous scale while Rectangle changes.
                if (i_changesChildInformation)
                {
                    //Change each children scale
                    int count = this.PageInformations.Count;
                    for (int i = 0; i < count; i++)
                    {
                        this.PageInformations[i].ChangeScale(i_scale);
                    }

                    count = this.AdornerInformations.Count;
                    for (int i = 0; i < count; i++)
                    {
                        this.AdornerInformations[i].ChangeScale(i_scale);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale");
            }
        }

        /// <summary>
        /// Returns wheter the parameter page side information is same as this instance.
        /// </summary>
        /// <param name="i_information">Compared page side information class instance.</param>
        /// <returns>Result of comparision.</returns>
        public bool Equals(CDtLayoutInformation i_information)
        {
            // Compares every stored value, both original and scaled rectangles included, and stops
            // at the first difference.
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
                        isEqual = (this.Rectangle.Equals(i_information.Rectangle));
                    }

                    if (isEqual)
                    {
                        isEqual = this.SideType.Equals(i_information.SideType);
                    }

                    if (isEqual)
                    {
                        isEqual = (this.SideColor.Equals(i_information.SideColor));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.ScaledOriginalLayoutedArea.Equals(i_information.ScaledOriginalLayoutedArea));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.OriginalRectangle.Equals(i_information.OriginalRectangle));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.OriginalLayoutedArea.Equals(i_information.OriginalLayoutedArea));
                    }

                    if (isEqual)
                    {
                        // Pages and adorners must match in count and order, element by element.
                        isEqual = this.PageInformations.SequenceEqual(i_information.PageInformations);
                    }

                    if (isEqual)
                    {
                        isEqual = this.AdornerInformations.SequenceEqual(i_information.AdornerInformations);
                    }

                    if (isEqual)
                    {
                        isEqual = (this.DivisionX.Equals(i_information.DivisionX));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.DivisionY.Equals(i_information.DivisionY));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.ImageDivisionArea.Equals(i_information.ImageDivisionArea));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.Layout.Equals(i_information.Layout));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.LayoutOrder.Equals(i_information.LayoutOrder));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.LayoutablePageNo.Equals(i_information.LayoutablePageNo));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.ColorMode.Equals(i_information.ColorMode));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.FirstPosition.Equals(i_information.FirstPosition));
                    }

                    if (isEqual)
                    {
                        isEqual = (this.LastPosition.Equals(i_information.LastPosition));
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
        /// Returns wheter the parameter object is same as this instance.
        /// </summary>
        /// <param name="obj">Compared page information class instance.</param>
        /// <returns>Result of comparision.</returns>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            try
            {
                // Any other type, or null, becomes null here and so compares unequal.
                CDtLayoutInformation info = obj as CDtLayoutInformation;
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
            // Reference-based, as in CDtImageInformation, so instances that Equals reports equal
            // generally hash differently.
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns string expression of this object.
        /// </summary>
        /// <returns>String expression.</returns>
        public override string ToString()
        {
            // base.ToString() yields only the type name, and both lists print as their type names,
            // not their items.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString()) +
                string.Format(CultureInfo.CurrentCulture,
                " Rectangle: {0}", this.Rectangle) +
                string.Format(CultureInfo.CurrentCulture,
                " PageInformations: {0}", this.PageInformations) +
                string.Format(CultureInfo.CurrentCulture,
                " SideType: {0}", this.SideType) +
                string.Format(CultureInfo.CurrentCulture,
                " AdornerInformations: {0}", this.AdornerInformations) +
                string.Format(CultureInfo.CurrentCulture,
                " SideColor: {0}", this.SideColor) +
                string.Format(CultureInfo.CurrentCulture,
                " ScaledOriginalLayoutedArea: {0}", this.ScaledOriginalLayoutedArea) +
                string.Format(CultureInfo.CurrentCulture,
                " OriginalRectangle: {0}", this.OriginalRectangle) +
                string.Format(CultureInfo.CurrentCulture,
                " OriginalLayoutedArea: {0}", this.OriginalLayoutedArea) +
                string.Format(CultureInfo.CurrentCulture,
                " Layout: {0}", this.Layout) +
                string.Format(CultureInfo.CurrentCulture,
                " LayoutOrder: {0}", this.LayoutOrder) +
                string.Format(CultureInfo.CurrentCulture,
                " LayoutablePageNo: {0}", this.LayoutablePageNo) +
                string.Format(CultureInfo.CurrentCulture,
                " ColorMode: {0}", this.ColorMode) +
                string.Format(CultureInfo.CurrentCulture,
                " ImageDivisionArea: {0}", this.ImageDivisionArea) +
                string.Format(CultureInfo.CurrentCulture,
                " FirstPosition: {0}", this.FirstPosition) +
                string.Format(CultureInfo.CurrentCulture,
                " LastPosition: {0}", this.LastPosition);
        }
    }
}
