/*
 * Plain data holders for normalizing a text stamp, split into an analysis side and a drawing side.
 * Analysis data pairs optional date settings with a list of blocks, each holding an optional type,
 * line spacing and alignment, its PDF text items, its line strings and its font settings. Drawing
 * data is a list of blocks, each with strikethrough and underline flags and a list of lines, where
 * each line carries a WPF Rect and the text items placed in it. Every list is created in a
 * constructor and exposed get-only, so it is never null and is filled by adding to it; the
 * ToString overrides serve diagnostic output.
 */
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    #region Stamp Analysis structures

    /// <summary>
    /// Groups the date settings with a list of per-block analysis entries.
    /// </summary>
    internal class CDtNormalizeStampAnalyzeData
    {
        public CDtDateDetailSettings DateSettings
        {
            get;
            set;
        }

        public IList<CDtNormalizeStampBlockAnalyzeData> BlockDataList
        {
            get;
        }

        public CDtNormalizeStampAnalyzeData()
        {
            // DateSettings starts null, meaning none set; ToString then prints an empty value for
            // it.
            DateSettings = null;
            BlockDataList = new List<CDtNormalizeStampBlockAnalyzeData>();
        }

        public override string ToString()
        {
            System.Text.StringBuilder instanceString = new System.Text.StringBuilder();

            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", DateSettings: {0}", DateSettings);
            // List<T> does not override ToString, so this prints the collection's type name rather
            // than its items; the same holds for the other list fields below.
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", BlockDataList: {0}", BlockDataList);

            return instanceString.ToString();
        }
    }

    internal class CDtNormalizeStampBlockAnalyzeData
    {
        /// <summary>
        /// Null means the block type has not been set; the same null-as-unset rule applies to
        /// LineSpacing and TextStampAlignment.
        /// </summary>
        public DtBlockType? BlockType
        {
            get;
            set;
        }

        public int? LineSpacing
        {
            get;
            set;
        }

        public DtTextStampAlignment? TextStampAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only and created in the constructor, so it can't be replaced or be null; callers add
        /// items to it.
        /// </summary>
        public IList<CDtPDFTextInfo> PDFTextInfoList
        {
            get;
        }

        /// <summary>
        /// No code here ties its entries to PDFTextInfoList, so the two lists' counts need not
        /// match.
        /// </summary>
        public IList<string> LineTextList
        {
            get;
        }

        public CDtPDFPrivateDataFontSettings FontSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Every optional value starts null and both lists start empty, so a fresh block carries no
        /// analysis result.
        /// </summary>
        public CDtNormalizeStampBlockAnalyzeData()
        {
            TextStampAlignment = null;
            PDFTextInfoList = new List<CDtPDFTextInfo>();
            LineTextList = new List<string>();
            FontSettings = null;
            BlockType = null;
            LineSpacing = null;
        }

        public override string ToString()
        {
            System.Text.StringBuilder instanceString = new System.Text.StringBuilder();

            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TextStampAlignment: {0}", TextStampAlignment);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PDFTextInfoList: {0}", PDFTextInfoList);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", LineTextList: {0}", LineTextList);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", FontSettings: {0}", FontSettings);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", BlockType: {0}", BlockType);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", LineSpacing: {0}", LineSpacing);

            return instanceString.ToString();
        }
    }

    #endregion

    #region Stamp Drawing structures

    /// <summary>
    /// Drawing counterpart of the analysis data: only a list of blocks, with no date or font
    /// settings.
    /// </summary>
    internal class CDtNormalizeStampDrawingData
    {
        public IList<CDtNormalizeStampBlockDrawingData> BlockDataList
        {
            get;
        }

        public CDtNormalizeStampDrawingData()
        {
            BlockDataList = new List<CDtNormalizeStampBlockDrawingData>();
        }

        public override string ToString()
        {
            System.Text.StringBuilder instanceString = new System.Text.StringBuilder();

            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", BlockDataList: {0}", BlockDataList);

            return instanceString.ToString();
        }
    }

    internal class CDtNormalizeStampBlockDrawingData
    {
        /// <summary>
        /// Both text decoration flags default to false in the constructor.
        /// </summary>
        public bool IsStrikethrough
        {
            get;
            set;
        }

        public bool IsUnderline
        {
            get;
            set;
        }

        /// <summary>
        /// Lines of the block, each with its own rectangle and text items.
        /// </summary>
        public IList<CDtNormalizeStampLineDrawingData> LineDataList
        {
            get;
        }

        public CDtNormalizeStampBlockDrawingData()
        {
            IsStrikethrough = false;
            IsUnderline = false;
            LineDataList = new List<CDtNormalizeStampLineDrawingData>();
        }

        public override string ToString()
        {
            System.Text.StringBuilder instanceString = new System.Text.StringBuilder();

            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsStrikethrough: {0}", IsStrikethrough);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsUnderline: {0}", IsUnderline);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", LineDataList: {0}", LineDataList);

            return instanceString.ToString();
        }
    }

    /// <summary>
    /// One drawn line: the area it occupies and the text items placed in it.
    /// </summary>
    internal class CDtNormalizeStampLineDrawingData
    {
        public Rect TextRectangle
        {
            get;
            set;
        }

        public IList<CDtPDFTextInfo> PDFTextInfoList
        {
            get;
        }

        public CDtNormalizeStampLineDrawingData()
        {
            // Rect.Empty rather than a zero rectangle, so IsEmpty stays true until a real area is
            // assigned and a 0x0 box at the origin is not mistaken for an unset one.
            TextRectangle = Rect.Empty;
            PDFTextInfoList = new List<CDtPDFTextInfo>();
        }

        public override string ToString()
        {
            System.Text.StringBuilder instanceString = new System.Text.StringBuilder();

            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // An empty Rect prints as the text Empty, not as coordinates.
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TextRectangle: {0}", TextRectangle);
            instanceString.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PDFTextInfoList: {0}", PDFTextInfoList);

            return instanceString.ToString();
        }
    }

    #endregion
}
