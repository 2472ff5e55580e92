/*
 * Extends stamp data with where and when one stamp impression is placed. The placement rectangle
 * starts as a marker with a NaN location, which means not placed, and IsPlacement tests for that
 * marker. The constructor that takes a source stamp copies it through the base copy constructor
 * and then records the source's StampID as BaseID. X, Y, Width and Height read and write the
 * stored rectangle directly.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// Class managing impression data
    /// </summary>
    public class CDtStampImpressionData : CDtStampData
    {

        /// <summary>
        /// Impression data indicating unplacement
        /// </summary>
        public static readonly System.Windows.Rect IMPRESSION_NON_PLACEMENT = new System.Windows.Rect(Double.NaN, Double.NaN, 0, 0);

        /// <summary>
        /// The X, Y, Width and Height setters change this rectangle in place, which works because
        /// it is a struct field and not a property.
        /// </summary>
        private System.Windows.Rect m_rect;

        #region Construct/deconstruction

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtStampImpressionData()
        {
            this.initialize();
        }

        /// <summary>
        /// Constructor
        /// Stamp data and placement position are received as arguments
        /// </summary>
        /// <param name="i_stampData">Stamp data</param>
        /// <param name="i_impressionRect">Position to put impression</param>
        public CDtStampImpressionData(CDtStampData i_stampData, System.Windows.Rect i_impressionRect) : base(i_stampData)
        {
            if (null == i_stampData)
            {
                var exception = new ArgumentNullException("i_stampData");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // initialize sets the not-placed marker, a null BaseID and the current time, so it
            // must run before the rectangle and BaseID are assigned or it would overwrite them.
            this.initialize();
            // Rect.Empty keeps the not-placed marker; any other rectangle, even one of zero size,
            // is taken as the position.
            if (!i_impressionRect.IsEmpty)
            {
                this.m_rect = i_impressionRect;
            }

            this.BaseID = i_stampData.StampID;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        private void initialize()
        {
            this.m_rect = CDtStampImpressionData.IMPRESSION_NON_PLACEMENT;
            this.BaseID = null;
            // DateTime.Now is local time and is taken once, at construction.
            this.ImpressionDate = DateTime.Now;
        }
        #endregion Construct/deconstruction

        #region <<Method>>

        /// <summary>
        /// Convert to a string containing data content
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0}, ImpressionDate: {1}, IsPlacement: {2}" +
                                 "X: {3}, Y: {4}, Width: {5}, Height: {6}",
                                 base.ToString(),
                                 ImpressionDate,
                                 IsPlacement,
                                 X,
                                 Y,
                                 Width,
                                 Height);
        }

        /// <summary>
        /// Impression position
        /// </summary>
        /// <returns>Rectangle</returns>
        public System.Windows.Rect GetImpressionRect()
        {
            return this.m_rect;
        }
        #endregion <<Method>>
        #region Property

        /// <summary>
        /// Impression date
        /// </summary>
        public DateTime ImpressionDate { get; set; }

        /// <summary>
        /// true if is arranged
        /// </summary>
        public bool IsPlacement 
        {
            get
            {
                bool isPlacement = true;
                // Equals is needed here rather than ==, because double.Equals treats NaN as equal
                // to NaN while == does not. Only the location is tested, so setting X alone leaves
                // Y as NaN and IsPlacement false until Y is set too.
                if (CDtStampImpressionData.IMPRESSION_NON_PLACEMENT.Location.Equals(this.m_rect.Location))
                {
                    isPlacement = false;
                }

                return isPlacement;
            }
        }

        /// <summary>
        /// X 
        /// </summary>
        public double X 
        { 
            get
            {
                return this.m_rect.X;
            }
            set
            {
                this.m_rect.X=value;
            }
        }

        /// <summary>
        /// Y 
        /// </summary>
        public double Y 
        { 
            get
            {
                return this.m_rect.Y;
            }
            set
            {
                this.m_rect.Y = value;
            }
        }

        /// <summary>
        /// Width 
        /// </summary>
        public double Width 
        { 
            get
            {
                return this.m_rect.Width;
            }
            set
            {
                this.m_rect.Width = value;
            }
        }

        /// <summary>
        /// Height 
        /// </summary>
        public double Height 
        { 
            get
            {
                return this.m_rect.Height;
            }
            set
            {
                this.m_rect.Height = value;
            }
        }

        #endregion
    }
}
