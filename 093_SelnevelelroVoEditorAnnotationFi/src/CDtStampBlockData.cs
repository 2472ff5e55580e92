using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// Class managing data of block
    /// </summary>
    public class CDtStampBlockData
    {
        /// <summary>
        /// Font data throughout the text
        /// </summary>
        public CDtStampFontData FontData { get; set; }

        /// <summary>
        /// For placing the character string
        /// </summary>
        public DtStampAlignType Align { get; set; }

        /// <summary>
        /// Whether to use extraction
        /// </summary>
        public bool IsUse { get; set; }
        
        /// <summary>
        /// Type of block
        /// </summary>
        public DtStampBlockType BlockType { get; set; }

        /// <summary>
        /// Character string of content input by the user
        /// </summary>
        public string Text { get; set; }

        #region Construct/disasembly

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtStampBlockData()
        {
            // FontData starts null and must be set before Clone is called, because Clone copies
            // the font without checking for null.
            this.FontData = null;
            this.Align = DtStampAlignType.None;
            this.BlockType = DtStampBlockType.None;
        }

        /// <summary>
        /// Convert the property value of the instance to a string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "FontData: {0}, Align: {1}, IsUse: {2}, BlockType: {3}, Text: {4}",
                                 FontData,
                                 Align,
                                 IsUse,
                                 BlockType,
                                 Text);
        }

        #endregion Construct/disasembly

        #region <<Method>>

        /// <summary>
        /// Delivery of copy
        /// </summary>
        /// <returns>CDtStampBlockData</returns>
        public CDtStampBlockData Clone()
        {
            CDtStampBlockData returnStampBlockData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."+MethodBase.GetCurrentMethod().Name);
                returnStampBlockData = new CDtStampBlockData();
                returnStampBlockData.FontData = this.FontData.Clone();
                returnStampBlockData.Align = this.Align;
                returnStampBlockData.IsUse = this.IsUse;
                returnStampBlockData.BlockType = this.BlockType;
                returnStampBlockData.Text = this.Text;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."+MethodBase.GetCurrentMethod().Name, "Return = {0}", returnStampBlockData);
            }

            return returnStampBlockData;
        }

        /// <summary>
        /// Setting data
        /// </summary>
        /// <param name="i_align">Character string of the display position</param>
        public void SetAlign(string i_align)
        {
            // Null or empty defaults to Center. A name that matches no DtStampAlignType member
            // exactly (the match is case-sensitive) leaves Align unchanged.
            if (string.IsNullOrEmpty(i_align))
            {
                this.Align = DtStampAlignType.Center;
            }
            else
            {
                string[] alignTypes = System.Enum.GetNames(typeof(DtStampAlignType));
                foreach (string alignType in alignTypes)
                {
                    if (alignType.Equals(i_align))
                    {
                        this.Align = (DtStampAlignType)System.Enum.Parse(typeof(DtStampAlignType), alignType);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Setting data
        /// </summary>
        /// <param name="i_blockType">String displayed when this block is selected</param>
        public void SetBlockType(string i_blockType)
        {
            // Null or empty resets the type to None. An unknown name leaves BlockType unchanged.
            if (string.IsNullOrEmpty(i_blockType))
            {
                this.BlockType = DtStampBlockType.None;
            }
            else
            {
                string[] blockTypes = System.Enum.GetNames(typeof(DtStampBlockType));
                foreach (string blockType in blockTypes)
                {
                    if (blockType.Equals(i_blockType))
                    {
                        this.BlockType = (DtStampBlockType)System.Enum.Parse(typeof(DtStampBlockType), blockType);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Check the detail of this <see cref="CDtStampBlockData"/> equals i_stampBlockData value
        /// </summary>
        /// <param name="i_stampBlockData">Stamp block data</param>
        /// <returns>True if equals</returns>
        public bool CheckDetailEquality(CDtStampBlockData i_stampBlockData)
        {
            // A null argument throws rather than counting as unequal.
            if (null == i_stampBlockData)
            {
                throw new ArgumentNullException("i_stampBlockData");
            }

            // Only IsUse and Text are compared. Callers compare FontData separately, and Align and
            // BlockType are ignored. Two null texts count as equal.
            return (this.IsUse == i_stampBlockData.IsUse) &&
                   (0 == string.CompareOrdinal(this.Text, i_stampBlockData.Text));
        }
        #endregion <<Method>>
    }
}
