/*
 * Holds one stamp definition: its identity, type, text orientation, a list of text blocks, a frame
 * shape, opacity, an image path, date settings and status flags. The text blocks, shape and date
 * settings are owned objects. Both the protected copy constructor and Clone give the copy its own
 * clones of them, so editing a copy does not change the source. Opacity is stored twice, as a
 * transparency percentage string and as a 0 to 1 double, and each setter rewrites the other.
 * CheckDetailEquality compares two groups of values and returns a flag for each group that
 * matches, and Equals is built on that result.
 */
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// Stamp data class
    /// </summary>
    public class CDtStampData : ICloneable
    {
        private string m_stampID; // Stamp ID

        private Stamps m_stamps; // Stamps

        private StampTypes m_stampType; // StampType

        private DtTextOrientation _textOrientation; // Text Orientation

        private string m_name; // Name

        /// <summary>
        /// The string and double opacity fields are kept in step by the OpacityString and Opacity
        /// setters, while the copy constructor copies both fields directly.
        /// </summary>
        private string m_opacityString; // Opacity(string)

        private double m_opacity; // Opacity

        private string m_imageSource; // ImageSource

        private bool m_isRegistered; // Registered flag

        private bool m_isRemoved; // Removed flag

        private bool m_isMoved; // Moved flag

        private bool m_isModified; // Modified flag

        /// <summary>
        /// Created once at construction and exposed only through the get-only StampBlockData, so
        /// callers change its contents; only Clone swaps the list itself.
        /// </summary>
        private List<CDtStampBlockData> _stampBlockData;// List of BlockData
        #region construct/deconstruct

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtStampData()
        {
            // A freshly built instance already has an empty block list, a default shape and
            // default date settings, so the comparison and copy code can use them without creating
            // them first.
            this._stampBlockData = new List<CDtStampBlockData>();
            this.StampShapeData = new CDtStampShapeData();
            this.IsVisible = false;
            this.DateData = new CDtDateSettingsData();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="i_stampData">CDtStampData</param>
        protected CDtStampData(CDtStampData i_stampData)
            : this()
        {
            // This check runs after this() has built the defaults, and a null source is logged
            // before the exception is thrown.
            if (null == i_stampData)
            {
                var exception = new ArgumentNullException("i_stampData");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // BaseID, IsRegistered, IsRemoved, IsMoved, IsModified and IsSettingExported are not
            // copied here and keep their defaults; Clone, by contrast, carries them over.
            this.m_stampID = i_stampData.m_stampID;

            this.m_stamps = i_stampData.m_stamps;
            this.m_stampType = i_stampData.m_stampType;
            this._textOrientation = i_stampData._textOrientation;

            this.m_name = i_stampData.m_name;
            // Each block is cloned into the list that this() created, so the copy shares no block
            // objects, and through the block clone no font objects, with the source.
            if (null != i_stampData.StampBlockData)
            {
                this.StampBlockData.Clear();
                foreach (var stampBlockData in i_stampData.StampBlockData)
                {
                    this.StampBlockData.Add(stampBlockData.Clone());
                }
            }

            // A null source shape leaves the default shape from this() in place rather than null;
            // DateData below follows the same rule.
            if (null != i_stampData.StampShapeData)
            {
                this.StampShapeData = i_stampData.StampShapeData.Clone();
            }

            // These fields are copied directly rather than through the setters, so the opacity
            // pair is not recomputed and ImageSource is not resolved against the file system
            // again.
            this.m_opacityString = i_stampData.m_opacityString;
            this.m_opacity = i_stampData.m_opacity;
            this.m_imageSource = i_stampData.m_imageSource;

            if (null != i_stampData.DateData)
            {
                this.DateData = i_stampData.DateData.Clone();
            }

            this.IsVisible = i_stampData.IsVisible;
        }
#endregion construct/deconstruct
        #region -Method-

        /// <summary>
        /// Convert to a string containing data content
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // The text begins with object.ToString output, which is the type name, followed by
            // every property.
            return base.ToString() +
                   string.Format(CultureInfo.CurrentCulture,
                                 " StampID: {0} " +
                                 "BaseID: {1} " +
                                 "Stamp: {2} " +
                                 "StampType: {3} " +
                                 "TextOrientation: {4} " +
                                 "Name: {5} " +
                                 "StampBlockData: {6} " +
                                 "StampShapeData: {7} " +
                                 "OpacityString: {8} " +
                                 "Opacity: {9} " +
                                 "ImageSource: {10} " +
                                 "DateData: {11} " +
                                 "IsRegistered: {12} " +
                                 "IsRemoved: {13} " +
                                 "IsMoved: {14} " +
                                 "IsModified: {15} " +
                                 "IsVisible: {16} " +
                                 "IsSettingExported: {17}",
                                 StampID,
                                 BaseID,
                                 Stamp,
                                 StampType,
                                 TextOrientation,
                                 Name,
                                 StampBlockData,
                                 StampShapeData,
                                 OpacityString,
                                 Opacity,
                                 ImageSource,
                                 DateData,
                                 IsRegistered,
                                 IsRemoved,
                                 IsMoved,
                                 IsModified,
                                 IsVisible,
                                 IsSettingExported);
        }

        /// <summary>
        /// Set the stamp
        /// </summary>
        /// <param name="i_stampTypeValue">Stamp type to be set(string)</param>
        public void SetStampType(string i_stampTypeValue)
        {
            // Null or empty input defaults to TextStamp. Otherwise only an exact, case-sensitive
            // enum name is applied, and an unknown name leaves StampType as it was.
            if (string.IsNullOrEmpty(i_stampTypeValue))
            {
                this.StampType = StampTypes.TextStamp;
            }
            else
            {
                string[] stampTypes = Enum.GetNames(typeof(StampTypes));
                foreach (string stampType in stampTypes)
                {
                    if (stampType == i_stampTypeValue)
                    {
                        this.StampType = (StampTypes)Enum.Parse(typeof(StampTypes), stampType);
                    }
                }
            }
        }


        /// <summary>
        /// Compare to the object by value
        /// </summary>
        /// <param name="i_stampData">Stamp data</param>
        /// <returns>All equal is DtStampDataEquality.All,Except that None</returns>
        public DtStampDataEquality CheckDetailEquality(CDtStampData i_stampData)
        {
            // The result starts with no flags, and Attributes and InnerData are added
            // independently, so a caller can tell which group differs; a null argument returns
            // None.
            var ret = DtStampDataEquality.None;
            if (null != i_stampData)
            {
                #region Check atribute
                // The attribute group covers Stamp, StampType, IsVisible and TextOrientation; the
                // visibility state counts as an attribute here.
                if (this.Stamp == i_stampData.Stamp
                               && this.StampType == i_stampData.StampType
                               && this.IsVisible == i_stampData.IsVisible
                               && this.TextOrientation == i_stampData.TextOrientation)
                {
                    ret |= DtStampDataEquality.Attributes;
                }
                #endregion Check atribute

                #region Check innerdata
                bool isCompare = true;
                // Blocks are compared pairwise by index, so the same blocks in a different order
                // count as different. For each pair, IsUse and Text are checked first and the
                // fonts only when those match. Any mismatch, or a different block count, sets
                // isCompare to false.
                if (this.StampBlockData.Count.Equals(i_stampData.StampBlockData.Count))
                {
                    for (int cnt = 0; cnt < this.StampBlockData.Count; cnt++)
                    {
                        if (this.StampBlockData[cnt].CheckDetailEquality(i_stampData.StampBlockData[cnt]))
                        {
                            if (!this.StampBlockData[cnt].FontData.CheckDetailEquality(i_stampData.StampBlockData[cnt].FontData))
                            {
                                isCompare = false;
                                break;
                            }

                            continue;
                        }

                        isCompare = false;
                        break;
                    }
                }
                else
                {
                    isCompare = false;
                }

                // The helper treats two null shapes as equal and a single null shape as different.
                isCompare = isCompare && isStampShapeDataEquals(this.StampShapeData, i_stampData.StampShapeData);

                // ImageSource is compared as stored, which for a bare file name is the resolved
                // full path or null. The date settings are compared with IsComparable rather than
                // an equality check.
                if (0 == string.CompareOrdinal(this.Name, i_stampData.Name)
                    && this.StampShapeData.CheckDetailEquality(i_stampData.StampShapeData)
                    && 0 == string.CompareOrdinal(this.OpacityString, i_stampData.OpacityString)
                    && 0 == string.CompareOrdinal(this.ImageSource, i_stampData.ImageSource)
                    && isCompare
                    && this.DateData.IsComparable(i_stampData.DateData))
                {
                    ret |= DtStampDataEquality.InnerData;
                }
                #endregion Check innerdata
            }
            return ret;
        }

        /// <summary>
        /// Is a Stamp Data the same ?
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>true : same , false : not same</returns>
        public override bool Equals(object obj)
        {
            bool ret = false;
            var destObj = obj as CDtStampData;
            if (null != destObj)
            {
                // Returns true only when the result holds every flag of DtStampDataEquality.All;
                // null or any object that is not CDtStampData gives false.
                ret = this.CheckDetailEquality(destObj).HasFlag(DtStampDataEquality.All);
            }

            return ret;
        }

        /// <summary>
        /// Get the hash code that represents this instance
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compare two shape data (both null are regarded as equal)
        /// </summary>
        /// <param name="i_comp1">Shape data 1</param>
        /// <param name="i_comp2">Shape data 2</param>
        /// <returns>true : same , false : not same</returns>
        private static bool isStampShapeDataEquals(CDtStampShapeData i_comp1, CDtStampShapeData i_comp2)
        {
            bool isEqual = true;
            if (null != i_comp1 && null != i_comp2)
            {
                if (!i_comp1.CheckDetailEquality(i_comp2))
                {
                    isEqual = false;
                }
            }
            else if (null != i_comp1 || null != i_comp2)
            {
                isEqual = false;
            }

            return isEqual;
        }

        #endregion -Method-

        #region Property

        /// <summary>
        /// Attributes
        /// ID of stamps defined in custom settings stamps.xml
        /// </summary>
        public string StampID 
        {
            get { return this.m_stampID; } 
            set { this.m_stampID = value; } 
        }

        /// <summary>
        /// ID of the custom settings stamps.xml that is not updated
        /// </summary>
        public string BaseID { get; set; }
        
        /// <summary>
        /// Stamps
        /// </summary>
        public Stamps Stamp 
        {
            get { return this.m_stamps; } 
            set { this.m_stamps=value;} 
        }

        /// <summary>
        /// Stamp type
        /// </summary>
        public StampTypes StampType 
        {
            get { return this.m_stampType; } 
            set { this.m_stampType=value;}
        }

        /// <summary>
        /// Text orientation 
        /// </summary>
        public DtTextOrientation TextOrientation 
        { 
            get {return this._textOrientation;} 
            set {this._textOrientation = value;} 
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name 
        {
            get { return this.m_name; }
            set { this.m_name = value; }  
        }

        /// <summary>
        /// Inner data
        /// </summary>
        public IList<CDtStampBlockData> StampBlockData 
        {
            // Get-only: callers add, remove or replace blocks in this list, but the list object
            // itself is replaced only on a clone.
            get { return this._stampBlockData; }
        }
        
        /// <summary>
        /// Shape
        /// </summary>
        public CDtStampShapeData StampShapeData { get; set; }

        /// <summary>
        /// Opacity(string) Getter/Setter
        /// Set also the "Opacity"
        /// </summary>
        public string OpacityString
        {
            get { return this.m_opacityString;}
            set
            {
                this.m_opacityString = value;
                if (string.IsNullOrEmpty(value))
                {
                    this.m_opacity = 1;
                }
                else
                {
                    decimal tempOpacityPercent = new decimal(Convert.ToDouble(this.m_opacityString,CultureInfo.InvariantCulture));
                    this.m_opacity = 
                        (double)(decimal.One - tempOpacityPercent / new decimal(100));
                }
            }
        }

        /// <summary>
        /// Opacity
        /// Set also "OpacityString"
        /// </summary>
        public double Opacity 
        { 
            get { return this.m_opacity;} 
            set 
            {   
                this.m_opacity = value;
                // This is the reverse of OpacityString: 0.7 gives (1 - 0.7) * 100 = 30 and the
                // string "30". Convert.ToInt32 rounds the percentage to a whole number, with
                // halves going to the even neighbour, so 0.255 gives 74.5 and then "74". The
                // double keeps 0.255 even though the string says 74.
                decimal tempOpacity = (decimal.One - new decimal(this.m_opacity)) * 100;
                this.m_opacityString = Convert.ToString(Convert.ToInt32(tempOpacity),CultureInfo.InvariantCulture);
            } 
        }

        /// <summary>
        /// Image file name(full path)
        /// </summary>
        public string ImageSource 
        {
            get 
            { 
                return this.m_imageSource;
            }
            set 
            { 
                this.m_imageSource = value;
                // Null or empty is stored as null, and a value that includes a directory is kept
                // as given. A bare name such as "seal.png" is combined with the common folder for
                // the current locale; the full path is stored if that file exists, otherwise null.
                if (string.IsNullOrEmpty(value))
                {
                    this.m_imageSource = null;
                }
                else
                {
                    
                    if (string.IsNullOrEmpty(Path.GetDirectoryName(this.m_imageSource)))
                    {
                        string tempLocalePath = CDtFolderControl.GetCommonFolderPath(Selnevel.iW.Common.Library.Data.LocaleType.Current);
                        tempLocalePath = Path.Combine(tempLocalePath, this.m_imageSource);
                        var fileInfo = new FileInfo(tempLocalePath);
                        if (fileInfo.Exists)
                        {
                            this.m_imageSource = tempLocalePath;
                        }
                        else
                        {
                            this.m_imageSource = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Date settings
        /// </summary>
        public CDtDateSettingsData DateData { get; set; }

        /// <summary>
        /// True if registered, false if not registered
        /// </summary>
        public bool IsRegistered 
        {
            get { return this.m_isRegistered;}
            set { this.m_isRegistered = value;}
        }

        /// <summary>
        /// True if removed, false if not removed
        /// </summary>
        public bool IsRemoved 
        {
            get { return this.m_isRemoved; } 
            set { this.m_isRemoved = value; } 
        }

        /// <summary>
        /// True if moved, false if not moved
        /// </summary>
        public bool IsMoved 
        {
            get { return this.m_isMoved; } 
            set { this.m_isMoved = value;} 
        }
        
        /// <summary>
        /// True if modified, false if not modified
        /// </summary>
        public bool IsModified 
        {
            get { return this.m_isModified; } 
            set { this.m_isModified = value; } 
        }

        /// <summary>
        /// TRUE if displaying a existing stamp list ,FALSE is not displaying
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// TRUE if export, FALSE is not export
        /// </summary>
        public bool IsSettingExported { get; set; }

        #endregion Property

        #region <<Implement nterface>>

        /// <summary>
        /// ICloneable.Clone
        /// </summary>
        /// <returns>Return clone</returns>
        public object Clone()
        {
            // MemberwiseClone copies every field and reference as is. The block list, shape and
            // DateData are then given their own clones.
            CDtStampData returnStampData = this.MemberwiseClone() as CDtStampData;
            // Without a new list, the clone and the source would hold the same list object and
            // share every add and remove. MemberwiseClone, unlike the copy constructor, also keeps
            // BaseID and all status flags.
            returnStampData._stampBlockData = new List<CDtStampBlockData>();
            foreach (var stampBlockData in this._stampBlockData)
            {
                returnStampData._stampBlockData.Add(stampBlockData.Clone());
            }
            // A null shape or null date settings stay null in the clone, whereas the copy
            // constructor would leave the defaults from this().
            if (this.StampShapeData != null)
            {
                returnStampData.StampShapeData = this.StampShapeData.Clone();
            }
            if (this.DateData != null)
            {
                returnStampData.DateData = this.DateData.Clone();
            }
            return returnStampData;
        }

        #endregion <<Implement interface>>
    }
}
