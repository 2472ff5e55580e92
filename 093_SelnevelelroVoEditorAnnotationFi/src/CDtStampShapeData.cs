/*
 * Holds the frame drawn around a stamp: box shape, background color, size, corner round ratio and
 * padding. The background is kept as both a color string and a WPF Brush, and each setter updates
 * the other. The round ratio starts from a custom setting. Clone copies every property onto a new
 * instance, while CheckDetailEquality compares the shape and geometry but leaves the background
 * color out.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// Shape data class
    /// </summary>
    public class CDtStampShapeData
    {
        private StampBoxes m_box; // Shape

        private string m_backgroundString = string.Empty;// Background color(string)

        private Brush m_background; // Background color

        /// <summary>
        /// Sizes and paddings are stored as given, with no range check.
        /// </summary>
        private double _boxWidth;

        private double _boxHeight;

        private double _roundRatio;

        private double _paddingTopBottom;

        private double _paddingLeftRight;

        /// <summary>
        /// Shape
        /// </summary>
        public StampBoxes Box 
        { 
            get { return this.m_box; } 
            set { this.m_box = value; } 
        }

        /// <summary>
        /// Background color(string)
        /// Setter
        /// </summary>
        public string BackgroundString
        {
            get { return this.m_backgroundString; }
            set
            {
                this.m_backgroundString = value;
                // A non-empty string is parsed with BrushConverter, and text it cannot read throws
                // after the string has been stored; null or empty clears the brush.
                if (!string.IsNullOrEmpty(this.m_backgroundString))
                {
                    var brushConverter = new BrushConverter();
                    this.m_background = (Brush)brushConverter.ConvertFromString(this.m_backgroundString);
                }
                else
                {
                    this.m_background = null;
                }
            }
        }

        /// <summary>
        /// Background color
        /// Setter
        /// </summary>
        public Brush Background
        {
            get { return this.m_background; }
            set
            {
                this.m_background = value;
                // A brush writes back its own ToString text, so BackgroundString then holds the
                // brush's color form; null clears both fields.
                if (null == this.m_background)
                {
                    this.m_backgroundString = null;
                }
                else
                {
                    this.m_backgroundString = this.m_background.ToString();
                }
            }
        }

        /// <summary>
        /// Width of the box
        /// </summary>
        public double BoxWidth 
        { 
            get { return this._boxWidth; } 
            set { this._boxWidth=value;} 
        }

        /// <summary>
        /// Height of the box
        /// </summary>
        public double BoxHeight 
        { 
            get { return this._boxHeight; } 
            set { this._boxHeight=value;} 
        }

        /// <summary>
        /// Round ratio
        /// </summary>
        public double RoundRatio 
        { 
            get { return this._roundRatio; } 
            set { this._roundRatio = value; } 
        }

        /// <summary>
        /// Gap up and down
        /// </summary>
        public double PaddingTopBottom 
        { 
            get { return this._paddingTopBottom; } 
            set  { this._paddingTopBottom = value; } 
        }

        /// <summary>
        /// Gap left and right
        /// </summary>
        public double PaddingLeftRight 
        { 
            get { return this._paddingLeftRight; } 
            set  { this._paddingLeftRight = value; } 
        }

        #region Construct/deconstruction

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtStampShapeData()
        {
            // Every construction reads the TextStampRoundRatio custom setting, with 0.07 passed as
            // the default; the sizes and paddings start at zero.
            IDtCustomSettingData customSettingData =  new CDtCustomSettingData();
            this.RoundRatio = customSettingData.GetValue<double>(DtCustomSettingData.TextStampRoundRatio, 0.07);
        }

        /// <summary>
        /// Convert the property value of the instance to a string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "Box: {0}, BackgroundString: {1}, Background: {2} " +
                                 "BoxWidth: {3}, BoxHeight: {4}, RoundRatio: {5}, PaddingTopBottom: {6}, PaddingLeftRight: {7}",
                                 Box,
                                 BackgroundString,
                                 Background,
                                 BoxWidth,
                                 BoxHeight,
                                 RoundRatio,
                                 PaddingTopBottom,
                                 PaddingLeftRight);
        }

        #endregion Construct/deconstruction
        #region <<Method>>

        /// <summary>
        /// Delivery copy
        /// </summary>
        /// <returns>CDtStampShapeData</returns>
        public CDtStampShapeData Clone()
        {
            CDtStampShapeData returnStampShapeData = null;
            try
            {
                // The finally block logs the end of the call even when a copy step throws; the
                // logged value is then null or a partly filled clone.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."+MethodBase.GetCurrentMethod().Name);
                // The new instance reads the custom setting again, but RoundRatio is overwritten
                // below, so the clone keeps the source's ratio.
                returnStampShapeData = new CDtStampShapeData();
                returnStampShapeData.Box = this.Box;
                // The background is copied through the string setter, so the clone builds its own
                // Brush instead of sharing the source's Brush.
                returnStampShapeData.BackgroundString = this.BackgroundString;
                returnStampShapeData.BoxWidth = this.BoxWidth;
                returnStampShapeData.BoxHeight = this.BoxHeight;
                returnStampShapeData.RoundRatio = this.RoundRatio;
                returnStampShapeData.PaddingTopBottom = this.PaddingTopBottom;
                returnStampShapeData.PaddingLeftRight = this.PaddingLeftRight;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."+MethodBase.GetCurrentMethod().Name, "Return = {0}", returnStampShapeData);
            }

            return returnStampShapeData;
        }

        /// <summary>
        /// Setting data
        /// </summary>
        /// <param name="i_boxValue">Box shape</param>
        public void SetBox(string i_boxValue)
        {
            // Null or empty gives None. Otherwise only an exact, case-sensitive enum name is
            // applied, and an unknown name leaves Box unchanged.
            if (string.IsNullOrEmpty(i_boxValue))
            {
                this.Box = StampBoxes.None;
            }
            else
            {
                string[] boxTypes = Enum.GetNames(typeof(StampBoxes));
                foreach (string boxType in boxTypes)
                {
                    if (boxType == i_boxValue)
                    {
                        this.Box = (StampBoxes)Enum.Parse(typeof(StampBoxes), boxType);
                    }
                }
            }
        }
        #endregion <<Method>>
        /// <summary>
        /// Determine whether the values of all properties are the same
        /// </summary>
        /// <param name="i_stampShapeData">Stamp Shape Data</param>
        /// <returns>True if property value is the same</returns>
        public bool CheckDetailEquality(CDtStampShapeData i_stampShapeData)
        {
            if (null == i_stampShapeData)
            {
                throw new ArgumentNullException("i_stampShapeData");
            }

            // Sizes and paddings are compared exactly with Equals, so values that differ only by
            // rounding count as different. The background color is not checked, so two shapes that
            // differ only in color are equal.
            return this.Box==i_stampShapeData.Box &&
                this.BoxWidth.Equals(i_stampShapeData.BoxWidth)&&
                this.BoxHeight.Equals(i_stampShapeData.BoxHeight)&&
                this.RoundRatio.Equals(i_stampShapeData.RoundRatio)&&
                this.PaddingTopBottom.Equals(i_stampShapeData.PaddingTopBottom)&&
                this.PaddingLeftRight.Equals(i_stampShapeData.PaddingLeftRight);
        }
    }
}
